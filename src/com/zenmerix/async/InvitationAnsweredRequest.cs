/*
 * Holds a long game_id (field 1), a bool accept (field 2) and an invitee Player submessage (field
 * 3), and it also declares a nested enum contract named ERROR.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InvitationAnsweredRequest")]
  public class InvitationAnsweredRequest : global::ProtoBuf.IExtensible
  {
    public InvitationAnsweredRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// false is the declared default and is never written, so a missing field and an explicit false
    /// decode identically.
    /// </summary>
    private bool _accept;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"accept", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool accept { get { return _accept; } set { _accept = value; } }
    /// <summary>
    /// A null invitee is omitted. Otherwise the Player is written as a nested length-delimited
    /// message.
    /// </summary>
    private com.zenmerix.Player _invitee;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"invitee", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.Player invitee { get { return _invitee; } set { _invitee = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"ERROR")]
    public enum ERROR
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
