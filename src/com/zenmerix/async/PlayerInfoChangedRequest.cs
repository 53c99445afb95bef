/*
 * Declares no fields, so a fresh instance encodes to nothing; unknown fields read into it are kept
 * for rewriting.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerInfoChangedRequest")]
  public class PlayerInfoChangedRequest : global::ProtoBuf.IExtensible
  {
    public PlayerInfoChangedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
