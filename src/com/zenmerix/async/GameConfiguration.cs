/*
 * Describes a game's settings as one protobuf-net message under tags 1 to 12: a name, player-count
 * bounds, a first player, minimum karma and rank score, privacy, rating, timeout, lurkability, a
 * mode and an opaque data blob. Every field is optional and omitted at its default. A new instance
 * therefore encodes to nothing and decodes back to SYNCHRONOUS mode with zeros, false and "".
 * Nothing here checks that min_players is at most max_players or that first_player lies in any
 * range.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameConfiguration")]
  public class GameConfiguration : global::ProtoBuf.IExtensible
  {
    public GameConfiguration() {}
    private string _name = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name { get { return _name; } set { _name = value; } }
    private int _min_players;
    /// <summary>
    /// 0 is the default and is dropped on write, so a bound of 0 and an unset bound look the same
    /// to a reader.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"min_players", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int min_players { get { return _min_players; } set { _min_players = value; } }
    private int _max_players;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"max_players", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int max_players { get { return _max_players; } set { _max_players = value; } }
    private int _first_player;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"first_player", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int first_player { get { return _first_player; } set { _first_player = value; } }
    private int _min_karma;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"min_karma", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int min_karma { get { return _min_karma; } set { _min_karma = value; } }
    private int _min_rankscore;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"min_rankscore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int min_rankscore { get { return _min_rankscore; } set { _min_rankscore = value; } }
    private bool _private;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"private", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool @private { get { return _private; } set { _private = value; } }
    private bool _rated;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"rated", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool rated { get { return _rated; } set { _rated = value; } }
    private int _timeout;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"timeout", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int timeout { get { return _timeout; } set { _timeout = value; } }
    private bool _lurkable;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"lurkable", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool lurkable { get { return _lurkable; } set { _lurkable = value; } }
    /// <summary>
    /// SYNCHRONOUS is both the starting value and the declared default, so of the two named modes
    /// only RESUMABLE is written to tag 11. A reader that finds no tag 11 gets SYNCHRONOUS.
    /// </summary>
    private com.zenmerix.async.GameConfiguration.GameMode _game_mode = com.zenmerix.async.GameConfiguration.GameMode.SYNCHRONOUS;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"game_mode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(com.zenmerix.async.GameConfiguration.GameMode.SYNCHRONOUS)]
    public com.zenmerix.async.GameConfiguration.GameMode game_mode { get { return _game_mode; } set { _game_mode = value; } }
    private byte[] _data;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] data { get { return _data; } set { _data = value; } }
    /// <summary>
    /// Only SYNCHRONOUS and RESUMABLE carry ProtoEnum attributes, which map them to 1 and 2.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"GameMode")]
    public enum GameMode
    {
      [global::ProtoBuf.ProtoEnum(Name=@"SYNCHRONOUS", Value=1)]
      SYNCHRONOUS = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"RESUMABLE", Value=2)]
      RESUMABLE = 2,
      // The other spellings of the game's code name one of the two modes, as their readers take them: a game
      // without the bot hot swap (the creation screen's Normal, every private game) is SYNCHRONOUS; one with it
      // (Remixed: a robot plays the seat of a player who leaves it, LeaveSyncGame, until ResumeSyncGame) is RESUMABLE.
      synchronous_round_based = SYNCHRONOUS,
      /// <summary>
      /// Each alias is a second name for one of the two values, not a new value: Normal ==
      /// SYNCHRONOUS is true, and a switch cannot list both as separate cases because they are
      /// equal constants. When several names share a value, Enum.ToString does not guarantee which
      /// one it returns.
      /// </summary>
      Normal = SYNCHRONOUS,
      SWAP_AI = SYNCHRONOUS,
      HotSwappable = SYNCHRONOUS,
      /// <summary>
      /// RESUMABLE's aliases compare equal to it and to each other, so a test such as mode ==
      /// RobotsOnly also holds for Remixed, HOT_SWAP and REAL_TIME.
      /// </summary>
      Remixed = RESUMABLE,
      HOT_SWAP = RESUMABLE,
      REAL_TIME = RESUMABLE,
      RobotsOnly = RESUMABLE
    }
    /// <summary>
    /// Observers declares no named members, so in this code its values can come only from integer
    /// casts.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Observers")]
    public enum Observers
    {
    }
    /// <summary>
    /// Each instance keeps its own extension store, so unknown fields read into one
    /// GameConfiguration are re-emitted only when that same object is serialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
