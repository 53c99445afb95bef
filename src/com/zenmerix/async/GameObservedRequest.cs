/*
 * Serializes no members directly. It only declares a nested enum contract named Status and
 * preserves unrecognised wire fields in a lazily built extension object.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameObservedRequest")]
  public class GameObservedRequest : global::ProtoBuf.IExtensible
  {
    public GameObservedRequest() {}
    [global::ProtoBuf.ProtoContract(Name=@"Status")]
    public enum Status
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
