/*
 * Carries one com.zenmerix.Player as field 1, encoded as a nested length-prefixed message. Null is
 * the declared default, so a null sender is skipped on write and read back as null.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientChatBlockedRequest")]
  public class ClientChatBlockedRequest : global::ProtoBuf.IExtensible
  {
    public ClientChatBlockedRequest() {}
    private com.zenmerix.Player _sender;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sender", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.Player sender { get { return _sender; } set { _sender = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
