/*
 * Pairs a game id with a yes-or-no answer in a two-field protobuf message.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AnswerInvitationRequest")]
  public class AnswerInvitationRequest : global::ProtoBuf.IExtensible
  {
    public AnswerInvitationRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// False is the default and is never written, so a refusal travels as a missing tag 2 and the
    /// reader still sees false.
    /// </summary>
    private bool _accept;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"accept", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool accept { get { return _accept; } set { _accept = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
