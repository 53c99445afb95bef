/*
 * Carries a player id with an old and a new rank score as tags 1 to 3 of a protobuf message. The
 * class only stores the values and does not compute or check the difference between the two
 * scores.
 */
namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerRankingUpdate")]
  public class PlayerRankingUpdate : global::ProtoBuf.IExtensible
  {
    public PlayerRankingUpdate() {}
    private int _player_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int player_id { get { return _player_id; } set { _player_id = value; } }
    private float _old_rank_score;
    /// <summary>
    /// Both scores are four-byte floats with 0f as their default, so a score of exactly 0 is not
    /// written and still reads back as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"old_rank_score", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float old_rank_score { get { return _old_rank_score; } set { _old_rank_score = value; } }
    private float _new_rank_score;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"new_rank_score", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float new_rank_score { get { return _new_rank_score; } set { _new_rank_score = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
