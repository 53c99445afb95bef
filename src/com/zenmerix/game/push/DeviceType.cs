/*
 * Protobuf-net message pairing a device type from Devices.Type (tag 1) with a raw token byte array
 * (tag 2, not written when null).
 */
namespace com.zenmerix.game.push
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DeviceType")]
  public class DeviceType : global::ProtoBuf.IExtensible
  {
    public DeviceType() {}
    /// <summary>
    /// The initializer and the DefaultValue attribute both say GCM, so a GCM type is never written
    /// and a message with no tag 1 reads back as GCM, while APNS (2) is always written.
    /// </summary>
    private com.zenmerix.game.push.Devices.Type _type = com.zenmerix.game.push.Devices.Type.GCM;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(com.zenmerix.game.push.Devices.Type.GCM)]
    public com.zenmerix.game.push.Devices.Type type { get { return _type; } set { _type = value; } }
    private byte[] _token;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] token { get { return _token; } set { _token = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
