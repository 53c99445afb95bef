/*
 * Bundles a long game_id (field 1), an opaque byte payload data (field 2) and a repeated list of
 * PlayerRankingUpdate entries (field 3) into one protobuf-net message.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameOutcomeRequest")]
  public class GameOutcomeRequest : global::ProtoBuf.IExtensible
  {
    public GameOutcomeRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Written as length-delimited raw bytes that protobuf-net does not interpret. A null array
    /// matches the default and is left out of the output.
    /// </summary>
    private byte[] _data;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] data { get { return _data; } set { _data = value; } }
    /// <summary>
    /// Getter-only and never null. Each update is written as a separate field-3 entry, and decoding
    /// appends to whatever the list already holds.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.PlayerRankingUpdate> _ranking_update = new global::System.Collections.Generic.List<com.zenmerix.PlayerRankingUpdate>();
    [global::ProtoBuf.ProtoMember(3, Name=@"ranking_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.PlayerRankingUpdate> ranking_update { get { return _ranking_update; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
