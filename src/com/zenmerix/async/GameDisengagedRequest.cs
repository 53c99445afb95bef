/*
 * Has no fields of its own. Unknown fields read from the wire go into a lazily created extension
 * object and are written back out on re-serialization.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameDisengagedRequest")]
  public class GameDisengagedRequest : global::ProtoBuf.IExtensible
  {
    public GameDisengagedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
