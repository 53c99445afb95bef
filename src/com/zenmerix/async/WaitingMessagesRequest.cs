/*
 * Protobuf-net message WaitingMessagesRequest with a nested GameMessages message; neither declares
 * fields, so everything read into either one lands in that object's own extension store and is
 * written back out when the same object is serialized.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WaitingMessagesRequest")]
  public class WaitingMessagesRequest : global::ProtoBuf.IExtensible
  {
    public WaitingMessagesRequest() {}
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameMessages")]
    public class GameMessages : global::ProtoBuf.IExtensible
    {
      public GameMessages() {}
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
