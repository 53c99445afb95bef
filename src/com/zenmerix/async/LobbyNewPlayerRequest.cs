/*
 * Pairs a nested GameDetails message with the integer identifier of the joining player, as
 * protobuf fields 1 and 2.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyNewPlayerRequest")]
  public class LobbyNewPlayerRequest : global::ProtoBuf.IExtensible
  {
    public LobbyNewPlayerRequest() {}
    /// <summary>
    /// Written as a length-prefixed nested message when non-null; a null game leaves field 1 out
    /// entirely.
    /// </summary>
    private GameDetails _game;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameDetails game { get { return _game; } set { _game = value; } }
    /// <summary>
    /// An int varint, omitted when 0. Negative values are allowed but take ten bytes on the wire,
    /// because the two's-complement form is sign-extended to 64 bits.
    /// </summary>
    private int _joining_player;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"joining_player", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int joining_player { get { return _joining_player; } set { _joining_player = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"Reason")]
    public enum Reason
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
