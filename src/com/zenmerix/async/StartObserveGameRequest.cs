/*
 * Protobuf-net message naming a game to observe and who observes it: game_id (tag 1, 64-bit),
 * observer (tag 2, 32-bit) and observer_session (tag 3, 64-bit), each an optional two's-complement
 * varint.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartObserveGameRequest")]
  public class StartObserveGameRequest : global::ProtoBuf.IExtensible
  {
    public StartObserveGameRequest() {}
    private long _game_id;
    /// <summary>
    /// Being optional with a default of 0, a value of 0 is left off the wire, so a reader sees 0
    /// both for a real zero and for a field never sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    private int _observer;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"observer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int observer { get { return _observer; } set { _observer = value; } }
    private long _observer_session;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"observer_session", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long observer_session { get { return _observer_session; } set { _observer_session = value; } }
    /// <summary>
    /// Keeps fields outside tags 1 to 3 so they survive a read-and-write round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
