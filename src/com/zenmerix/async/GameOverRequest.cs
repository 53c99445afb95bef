/*
 * Combines game_id, a repeated list of FinalScore entries, an opaque data payload and an is_ranked
 * flag, in fields 1 to 4 of one protobuf-net message.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameOverRequest")]
  public class GameOverRequest : global::ProtoBuf.IExtensible
  {
    public GameOverRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Getter-only list that protobuf-net appends each decoded FinalScore to, so reading twice into
    /// one instance would merge both score lists.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.FinalScore> _finalScores = new global::System.Collections.Generic.List<com.zenmerix.FinalScore>();
    [global::ProtoBuf.ProtoMember(2, Name=@"finalScores", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.FinalScore> finalScores { get { return _finalScores; } }
    /// <summary>
    /// Raw bytes passed through without interpretation. Null is the default and is omitted.
    /// </summary>
    private byte[] _data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] data { get { return _data; } set { _data = value; } }
    /// <summary>
    /// false equals the declared default and is not written, so only a true value ever appears on
    /// the wire.
    /// </summary>
    private bool _is_ranked;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"is_ranked", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_ranked { get { return _is_ranked; } set { _is_ranked = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
