/*
 * Carries one 64-bit timestamp in field 1 as a varint; no other field is declared.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PingRequest")]
  public class PingRequest : global::ProtoBuf.IExtensible
  {
    public PingRequest() {}
    /// <summary>
    /// A value of 0 is the default and is not written; this class does not fix the timestamp's unit
    /// or epoch.
    /// </summary>
    private long _timestamp;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long timestamp { get { return _timestamp; } set { _timestamp = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
