/*
 * Wraps a repeated list of GameDetails in field 1. Each entry is written as its own
 * length-delimited submessage under the same tag.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameList")]
  public class GameList : global::ProtoBuf.IExtensible
  {
    public GameList() {}
    /// <summary>
    /// Getter-only list that protobuf-net adds decoded games to, so a message with no games yields
    /// an empty list rather than null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.async.GameDetails> _games = new global::System.Collections.Generic.List<com.zenmerix.async.GameDetails>();
    [global::ProtoBuf.ProtoMember(1, Name=@"games", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.async.GameDetails> games { get { return _games; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
