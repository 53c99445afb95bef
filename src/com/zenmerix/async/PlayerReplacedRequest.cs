/*
 * Describes a player replacement in a game using four optional fields: the game identifier, the
 * player identifier, a become_robot flag and the game status. Each field is skipped on the wire
 * while it equals its default.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerReplacedRequest")]
  public class PlayerReplacedRequest : global::ProtoBuf.IExtensible
  {
    public PlayerReplacedRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Varint int; a player_id of 0 is not written and reads back as 0 when absent.
    /// </summary>
    private int _player_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int player_id { get { return _player_id; } set { _player_id = value; } }
    /// <summary>
    /// False is the default and is not written, so only a true flag appears on the wire, as a
    /// varint 1 in field 3.
    /// </summary>
    private bool _become_robot;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"become_robot", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool become_robot { get { return _become_robot; } set { _become_robot = value; } }
    /// <summary>
    /// The initializer and the DefaultValue both use IN_PROGRESS. That status is left out when
    /// writing, and it is what a reader gets when field 4 is absent. Other GameStatus values are
    /// written as their enum numbers.
    /// </summary>
    private GameStatus _status = GameStatus.IN_PROGRESS;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(GameStatus.IN_PROGRESS)]
    public GameStatus status { get { return _status; } set { _status = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"ReplacementReason")]
    public enum ReplacementReason
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
