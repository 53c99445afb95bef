/*
 * Pairs a game id under tag 1 with a list of ChatHistoryEntry messages under tag 2.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientChatHistoryRequest")]
  public class ClientChatHistoryRequest : global::ProtoBuf.IExtensible
  {
    public ClientChatHistoryRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// The list is readonly and exposed only through a getter, so callers fill it with Add and it
    /// is never null. Deserialization appends into this same list. Each entry is written as its own
    /// tag-2 record in list order: three entries give three records, and an empty list writes no
    /// tag-2 bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.async.ChatHistoryEntry> _entry = new global::System.Collections.Generic.List<com.zenmerix.async.ChatHistoryEntry>();
    [global::ProtoBuf.ProtoMember(2, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.async.ChatHistoryEntry> entry { get { return _entry; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
