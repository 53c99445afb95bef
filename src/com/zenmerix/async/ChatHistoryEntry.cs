/*
 * Represents one chat line as a protobuf-net message: a sender name, text, a player id and a
 * timestamp under tags 1 to 4. Fields equal to their default of "" or zero are not written, so an
 * entry with every field at its default encodes to zero bytes.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChatHistoryEntry")]
  public class ChatHistoryEntry : global::ProtoBuf.IExtensible
  {
    public ChatHistoryEntry() {}
    private string _from = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"from", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string from { get { return _from; } set { _from = value; } }
    private string _text = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string text { get { return _text; } set { _text = value; } }
    private int _player_id;
    /// <summary>
    /// TwosComplement is a plain varint, so a negative id such as -1 costs ten bytes on the wire,
    /// while 5 costs one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int player_id { get { return _player_id; } set { _player_id = value; } }
    private long _timestamp;
    /// <summary>
    /// The long is stored as a raw varint, and its unit and epoch are not fixed by this class. A
    /// zero timestamp is never written, so a reader cannot tell it from an absent one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long timestamp { get { return _timestamp; } set { _timestamp = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
