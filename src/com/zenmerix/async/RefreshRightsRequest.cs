/*
 * Declares no fields, so a new instance encodes to zero bytes; unknown fields from a read are kept
 * and written back.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RefreshRightsRequest")]
  public class RefreshRightsRequest : global::ProtoBuf.IExtensible
  {
    public RefreshRightsRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
