/*
 * Protobuf-net message UpdateUserDataRequest with no declared fields; unknown wire fields go to
 * its extension object and are re-emitted on serialization.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUserDataRequest")]
  public class UpdateUserDataRequest : global::ProtoBuf.IExtensible
  {
    public UpdateUserDataRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
