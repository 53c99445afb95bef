namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FinalScore")]
  public class FinalScore : global::ProtoBuf.IExtensible
  {
    public FinalScore() {}
    private int _player_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int player_id { get { return _player_id; } set { _player_id = value; } }
    private int _game_rank;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"game_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int game_rank { get { return _game_rank; } set { _game_rank = value; } }
    private int _game_score;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"game_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int game_score { get { return _game_score; } set { _game_score = value; } }
    private bool _winner;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"winner", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool winner { get { return _winner; } set { _winner = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
