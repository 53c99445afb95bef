/*
 * Protobuf-net message holding one repeated field, player_ids on tag 1, with each id written as
 * its own unpacked varint.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnregisterPresenceRequest")]
  public class UnregisterPresenceRequest : global::ProtoBuf.IExtensible
  {
    public UnregisterPresenceRequest() {}
    /// <summary>
    /// Get-only over a readonly list: callers add ids rather than assign a list, and a read appends
    /// to any ids already present.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _player_ids = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(1, Name=@"player_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> player_ids { get { return _player_ids; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
