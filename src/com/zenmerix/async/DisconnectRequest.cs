/*
 * A field-less message type whose meaning comes only from which contract is sent; the extension
 * store preserves any unrecognised fields.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DisconnectRequest")]
  public class DisconnectRequest : global::ProtoBuf.IExtensible
  {
    public DisconnectRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
