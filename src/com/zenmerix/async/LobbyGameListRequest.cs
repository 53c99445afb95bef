/*
 * Carries one byte payload in protobuf field 1, plus a store for unknown fields so they survive a
 * read followed by a rewrite.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyGameListRequest")]
  public class LobbyGameListRequest : global::ProtoBuf.IExtensible
  {
    public LobbyGameListRequest() {}
    private byte[] _game_list;
    /// <summary>
    /// Null by default, and protobuf-net skips a null array when writing; the bytes are carried as
    /// they are and not parsed by this class.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] game_list { get { return _game_list; } set { _game_list = value; } }
    /// <summary>
    /// Stays null until protobuf-net calls GetExtensionObject with createIfMissing true, which
    /// happens when a read meets a field number this class does not declare.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
