/*
 * Holds three clock values under tags 1 to 3: remaining and duration as varint longs, and an armed
 * flag. This class fixes no unit for the longs and does nothing to keep remaining within duration.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameClock")]
  public class GameClock : global::ProtoBuf.IExtensible
  {
    public GameClock() {}
    private long _remaining;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"remaining", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long remaining { get { return _remaining; } set { _remaining = value; } }
    private long _duration;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long duration { get { return _duration; } set { _duration = value; } }
    private bool _armed;
    /// <summary>
    /// False is the default and is omitted, so only an armed clock writes tag 3. A clock with all
    /// three values at zero or false encodes to zero bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"armed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool armed { get { return _armed; } set { _armed = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
