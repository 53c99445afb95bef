/*
 * Describes one game as a protobuf-net contract: a long game_id, a repeated list of players and a
 * nested GameConfiguration, while also implementing IGameDetails. GameCreatedRequest, GameList and
 * LobbyGameCreatedRequest all embed this same contract.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameDetails")]
  public class GameDetails : IGameDetails, global::ProtoBuf.IExtensible
  {
    public GameDetails() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Created once and exposed without a setter. protobuf-net fills it by adding items, so
    /// deserializing into an instance that already holds players appends to them rather than
    /// replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.Player> _players = new global::System.Collections.Generic.List<com.zenmerix.Player>();
    [global::ProtoBuf.ProtoMember(2, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.Player> players { get { return _players; } }
    private GameConfiguration _configuration;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameConfiguration configuration { get { return _configuration; } set { _configuration = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"Status")]
    public enum Status
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
