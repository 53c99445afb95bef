/*
 * Has no fields of its own. The extension object, null until protobuf-net requests it, preserves
 * any unrecognised wire data across a read and write.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InvitationDeniedRequest")]
  public class InvitationDeniedRequest : global::ProtoBuf.IExtensible
  {
    public InvitationDeniedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
