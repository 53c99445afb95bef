/*
 * Protobuf-net message UserDataUpdateRequiredRequest with no declared fields; any wire fields are
 * stored in its extension object and re-emitted on serialization.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserDataUpdateRequiredRequest")]
  public class UserDataUpdateRequiredRequest : global::ProtoBuf.IExtensible
  {
    public UserDataUpdateRequiredRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
