namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameRankingInfo")]
  public class GameRankingInfo : global::ProtoBuf.IExtensible
  {
    public GameRankingInfo() {}
    [global::ProtoBuf.ProtoContract(Name=@"RankingUpdateCondition")]
    public enum RankingUpdateCondition
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
