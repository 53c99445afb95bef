/*
 * Carries only a game id, as a varint long under tag 1. Because zero is the default, an id of zero
 * produces an empty encoding that a reader cannot tell from an unset field.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameAbortedRequest")]
  public class GameAbortedRequest : global::ProtoBuf.IExtensible
  {
    public GameAbortedRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
