/*
 * Protobuf-net message describing one game's state: its id, players, configuration, status, opaque
 * data bytes, per-player clocks, lists of forfeiting, departed and next player ids, the active
 * player, invitation details and a creation value. The collection properties are get-only over
 * readonly lists created with the object, so they are never null and protobuf-net fills them by
 * adding to the existing list. Scalar and reference members are optional, and any whose value
 * equals its declared default is not written.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StatusReport")]
  public class StatusReport : IGameDetails, global::ProtoBuf.IExtensible
  {
    public StatusReport() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Repeated tag 2: a read appends each incoming Player to this list, so reading into an object
    /// that already holds players adds to them; an empty list writes nothing, so empty and absent
    /// look the same.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.Player> _players = new global::System.Collections.Generic.List<com.zenmerix.Player>();
    [global::ProtoBuf.ProtoMember(2, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.Player> players { get { return _players; } }
    private GameConfiguration _configuration;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameConfiguration configuration { get { return _configuration; } set { _configuration = value; } }
    /// <summary>
    /// The default is IN_PROGRESS, not zero; the field initializer and the DefaultValue attribute
    /// must name the same value, or a status equal to the attribute's value would be omitted on
    /// write and read back as the initializer's value.
    /// </summary>
    private GameStatus _status = GameStatus.IN_PROGRESS;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(GameStatus.IN_PROGRESS)]
    public GameStatus status { get { return _status; } set { _status = value; } }
    /// <summary>
    /// Opaque payload that this class does not interpret; a null array is not written, and after a
    /// read it holds whatever bytes tag 5 carried.
    /// </summary>
    private byte[] _data;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] data { get { return _data; } set { _data = value; } }
    /// <summary>
    /// Each entry pairs a player id with a clock; as a list rather than a map, it can hold two
    /// entries with the same player id and keeps their wire order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.async.StatusReport.PlayerClock> _clock = new global::System.Collections.Generic.List<com.zenmerix.async.StatusReport.PlayerClock>();
    [global::ProtoBuf.ProtoMember(6, Name=@"clock", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.async.StatusReport.PlayerClock> clock { get { return _clock; } }
    private readonly global::System.Collections.Generic.List<int> _forfeiters = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// The integer lists on tags 7 to 9 set no packed option, so each element is written as its own
    /// tag-and-varint pair.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, Name=@"forfeiters", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> forfeiters { get { return _forfeiters; } }
    private readonly global::System.Collections.Generic.List<int> _left_players = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(8, Name=@"left_players", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> left_players { get { return _left_players; } }
    private readonly global::System.Collections.Generic.List<int> _next_player_ids = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(9, Name=@"next_player_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> next_player_ids { get { return _next_player_ids; } }
    private int _active_player;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"active_player", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int active_player { get { return _active_player; } set { _active_player = value; } }
    private InvitationDetails _invitation;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"invitation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InvitationDetails invitation { get { return _invitation; } set { _invitation = value; } }
    private long _game_created_at;
    /// <summary>
    /// Signed 64-bit value that defaults to 0 and is omitted at 0, so a reader cannot tell an
    /// unsent value from a real 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"game_created_at", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_created_at { get { return _game_created_at; } set { _game_created_at = value; } }
    /// <summary>
    /// One entry of clock: player_id on tag 1 (default 0) and a GameClock on tag 2, which stays
    /// null when the entry arrives without it.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerClock")]
    public class PlayerClock : global::ProtoBuf.IExtensible
    {
      public PlayerClock() {}
      private int _player_id;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int player_id { get { return _player_id; } set { _player_id = value; } }
      private GameClock _clock;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"clock", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public GameClock clock { get { return _clock; } set { _clock = value; } }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Stores wire fields this contract does not map; the nested PlayerClock keeps its own,
    /// separate store.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
