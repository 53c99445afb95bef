/*
 * Defines no fields. Anything read from the wire is parked in the extension object and written
 * back out unchanged.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KarmaUpdate")]
  public class KarmaUpdate : global::ProtoBuf.IExtensible
  {
    public KarmaUpdate() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
