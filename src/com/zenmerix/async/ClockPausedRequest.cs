/*
 * Field-less message that carries meaning only as a distinct contract type; its extension object
 * stores and forwards any unknown fields.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClockPausedRequest")]
  public class ClockPausedRequest : global::ProtoBuf.IExtensible
  {
    public ClockPausedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
