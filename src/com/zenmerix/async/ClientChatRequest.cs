/*
 * Bundles a sender Player, chat text and a game id into one protobuf-net message under tags 1 to
 * 3. Each field is optional and dropped from the output at its default (null, "" or 0), so a
 * reader gets game_id 0 both when 0 was sent and when the field was left out.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientChatRequest")]
  public class ClientChatRequest : global::ProtoBuf.IExtensible
  {
    public ClientChatRequest() {}
    private com.zenmerix.Player _sender;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sender", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.Player sender { get { return _sender; } set { _sender = value; } }
    /// <summary>
    /// Starting at "" rather than null means a new or decoded message without tag 2 still yields a
    /// usable string.
    /// </summary>
    private string _text = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string text { get { return _text; } set { _text = value; } }
    private long _game_id;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
