/*
 * Field-less protobuf-net contract. Its lazily created extension object keeps unknown fields so
 * they survive a re-serialize.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KickRequest")]
  public class KickRequest : global::ProtoBuf.IExtensible
  {
    public KickRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
