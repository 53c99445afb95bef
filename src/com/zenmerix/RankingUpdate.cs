/*
 * An empty message type whose unknown incoming fields are kept in the extension object so they can
 * be written back.
 */
namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankingUpdate")]
  public class RankingUpdate : global::ProtoBuf.IExtensible
  {
    public RankingUpdate() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
