/*
 * Reports presence for one game as three repeated integer lists, present, absent and in_game, next
 * to the game identifier. Each list is a getter-only collection. Callers fill it in place, and
 * protobuf-net appends to it when reading.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerPresenceUpdateRequest")]
  public class PlayerPresenceUpdateRequest : global::ProtoBuf.IExtensible
  {
    public PlayerPresenceUpdateRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Field 2. Each element is written with its own tag and varint, so ids 5 and 9 cost two tagged
    /// entries, and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _present = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"present", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> present { get { return _present; } }
    /// <summary>
    /// Field 3; nothing in this class stops the same id from appearing here and in present at once.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _absent = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"absent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> absent { get { return _absent; } }
    /// <summary>
    /// Field 4; reading into an instance that already holds ids adds to them rather than replacing
    /// them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _in_game = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(4, Name=@"in_game", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> in_game { get { return _in_game; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
