/*
 * Wraps one DeviceType from the push namespace as field 1 of a protobuf-net message, with an
 * extension store for fields this class does not declare.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncUnlinkDeviceRequest")]
  public class AsyncUnlinkDeviceRequest : global::ProtoBuf.IExtensible
  {
    public AsyncUnlinkDeviceRequest() {}
    private com.zenmerix.game.push.DeviceType _device;
    /// <summary>
    /// A null device writes nothing, and a message read without tag 1 leaves the property null.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"device", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.game.push.DeviceType device { get { return _device; } set { _device = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
