/*
 * Bundles a game id, a player id, a list of next player ids and an opaque next_state byte array
 * under tags 1 to 4. Every field is optional, and the class checks none of them against the
 * others.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CommitActionRequest")]
  public class CommitActionRequest : global::ProtoBuf.IExtensible
  {
    public CommitActionRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    private int _player_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int player_id { get { return _player_id; } set { _player_id = value; } }
    /// <summary>
    /// The ints in this repeated field are not packed, so each id is written as its own tag-3
    /// varint: [2, 7] becomes two records, and list order is kept on read. Duplicates pass through
    /// unchanged because nothing here checks for them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _next_player_ids = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"next_player_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> next_player_ids { get { return _next_player_ids; } }
    /// <summary>
    /// next_state travels as raw bytes. A null value omits tag 4, so a reader sees null whether the
    /// state was missing or never set.
    /// </summary>
    private byte[] _next_state;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"next_state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] next_state { get { return _next_state; } set { _next_state = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
