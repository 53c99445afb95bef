/*
 * Field-less message; GetExtensionObject creates its store only when called with createIfMissing
 * true, and otherwise returns whatever is already held.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndMatchRequest")]
  public class EndMatchRequest : global::ProtoBuf.IExtensible
  {
    public EndMatchRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
