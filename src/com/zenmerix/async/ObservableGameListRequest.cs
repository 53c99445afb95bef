/*
 * Carries no declared fields; an instance serializes empty unless the extension store holds
 * unknown fields from an earlier read.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObservableGameListRequest")]
  public class ObservableGameListRequest : global::ProtoBuf.IExtensible
  {
    public ObservableGameListRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
