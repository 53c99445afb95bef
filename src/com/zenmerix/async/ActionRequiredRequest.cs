/*
 * Bundles a game id, the players involved, the ids of the players expected to act next and an
 * opaque state blob into one protobuf message. The two lists are created once and exposed only
 * through getters, so callers fill them with Add instead of assigning new lists.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActionRequiredRequest")]
  public class ActionRequiredRequest : global::ProtoBuf.IExtensible
  {
    public ActionRequiredRequest() {}
    /// <summary>
    /// Long varint; 0 equals the default and is not written.
    /// </summary>
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Each Player is written as its own tag-2 entry; merging into an existing instance appends to
    /// this list rather than replacing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.Player> _players = new global::System.Collections.Generic.List<com.zenmerix.Player>();
    [global::ProtoBuf.ProtoMember(2, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.Player> players { get { return _players; } }
    /// <summary>
    /// Not marked packed, so each id is written as a separate tag-3 varint; reading appends in
    /// stream order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _next_player_ids = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"next_player_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> next_player_ids { get { return _next_player_ids; } }
    /// <summary>
    /// Raw bytes passed through as they are; null counts as absent and is skipped.
    /// </summary>
    private byte[] _state;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] state { get { return _state; } set { _state = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
