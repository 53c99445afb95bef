/*
 * A message without declared fields, encoding to zero bytes unless unknown fields kept from a read
 * are present.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PauseClockRequest")]
  public class PauseClockRequest : global::ProtoBuf.IExtensible
  {
    public PauseClockRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
