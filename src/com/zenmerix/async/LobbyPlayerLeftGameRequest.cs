/*
 * Reports a departure as the game's details and the leaving player. Both are nested messages, and
 * either may be absent.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyPlayerLeftGameRequest")]
  public class LobbyPlayerLeftGameRequest : global::ProtoBuf.IExtensible
  {
    public LobbyPlayerLeftGameRequest() {}
    /// <summary>
    /// Field 1; null is omitted when writing, and a missing field leaves this null after a read.
    /// </summary>
    private GameDetails _game;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameDetails game { get { return _game; } set { _game = value; } }
    /// <summary>
    /// Field 2 holds a whole Player message, not just an identifier; null skips the field.
    /// </summary>
    private com.zenmerix.Player _leaving_player;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"leaving_player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.Player leaving_player { get { return _leaving_player; } set { _leaving_player = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
