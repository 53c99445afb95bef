/*
 * Protobuf-net message UserDataUpdatedRequest with no declared fields; any wire fields are stored
 * in its extension object and re-emitted on serialization.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserDataUpdatedRequest")]
  public class UserDataUpdatedRequest : global::ProtoBuf.IExtensible
  {
    public UserDataUpdatedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
