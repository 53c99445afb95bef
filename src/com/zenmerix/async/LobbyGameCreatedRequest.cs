/*
 * Wraps one GameDetails in field 1, the same contract that GameList and GameCreatedRequest use. A
 * null game is omitted, and any unknown fields go to the extension object.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyGameCreatedRequest")]
  public class LobbyGameCreatedRequest : global::ProtoBuf.IExtensible
  {
    public LobbyGameCreatedRequest() {}
    private GameDetails _game;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameDetails game { get { return _game; } set { _game = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
