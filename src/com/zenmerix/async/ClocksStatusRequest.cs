/*
 * Reports a game id under tag 1 together with a list of StatusReport.PlayerClock messages under
 * tag 2.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClocksStatusRequest")]
  public class ClocksStatusRequest : global::ProtoBuf.IExtensible
  {
    public ClocksStatusRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// The list is created once with the object and never replaced, so deserializing into an
    /// existing instance adds to the clocks already present instead of swapping the list. Clear it
    /// first if you want a fresh set. Each clock is written as its own tag-2 sub-message.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.zenmerix.async.StatusReport.PlayerClock> _clock = new global::System.Collections.Generic.List<com.zenmerix.async.StatusReport.PlayerClock>();
    [global::ProtoBuf.ProtoMember(2, Name=@"clock", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.async.StatusReport.PlayerClock> clock { get { return _clock; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
