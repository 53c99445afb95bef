/*
 * Declares no serializable members. Unknown fields read from the wire are stored in the extension
 * object, which is created only on request, and are emitted again on write.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InvitationCancelledRequest")]
  public class InvitationCancelledRequest : global::ProtoBuf.IExtensible
  {
    public InvitationCancelledRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
