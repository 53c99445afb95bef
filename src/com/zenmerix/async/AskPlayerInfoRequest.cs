/*
 * Names one player by integer id in a single-field protobuf message; an id of 0 equals the
 * default, so it is not written and reads back as 0.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskPlayerInfoRequest")]
  public class AskPlayerInfoRequest : global::ProtoBuf.IExtensible
  {
    public AskPlayerInfoRequest() {}
    private int _player_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int player_id { get { return _player_id; } set { _player_id = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
