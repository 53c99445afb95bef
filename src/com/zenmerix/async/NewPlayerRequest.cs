/*
 * Has no declared fields, so a new instance serializes to nothing; undeclared fields met while
 * reading go to the extension store.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NewPlayerRequest")]
  public class NewPlayerRequest : global::ProtoBuf.IExtensible
  {
    public NewPlayerRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
