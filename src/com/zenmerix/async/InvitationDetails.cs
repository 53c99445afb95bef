/*
 * Holds the int invited_by (field 1) and a repeated list of nested Confirmation messages (field
 * 2), each pairing a player_id with an accepted flag. The nested class is a separate contract with
 * its own extension object, so unknown fields are kept separately at each level.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InvitationDetails")]
  public class InvitationDetails : global::ProtoBuf.IExtensible
  {
    public InvitationDetails() {}
    private int _invited_by;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"invited_by", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int invited_by { get { return _invited_by; } set { _invited_by = value; } }
    /// <summary>
    /// Getter-only list. Decoding appends Confirmation entries in wire order, and a message without
    /// any leaves the list empty, not null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.async.InvitationDetails.Confirmation> _confirmation = new global::System.Collections.Generic.List<com.zenmerix.async.InvitationDetails.Confirmation>();
    [global::ProtoBuf.ProtoMember(2, Name=@"confirmation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.async.InvitationDetails.Confirmation> confirmation { get { return _confirmation; } }
    /// <summary>
    /// Each entry encodes player_id as a varint in field 1 and accepted in field 2, and both are
    /// skipped at their defaults. For example, an entry for player 0 that is not accepted encodes
    /// to an empty submessage.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Confirmation")]
    public class Confirmation : global::ProtoBuf.IExtensible
    {
      public Confirmation() {}
      private int _player_id;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int player_id { get { return _player_id; } set { _player_id = value; } }
      private bool _accepted;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"accepted", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool accepted { get { return _accepted; } set { _accepted = value; } }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
