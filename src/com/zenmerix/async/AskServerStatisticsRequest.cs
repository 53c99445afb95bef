/*
 * Carries one flag, subscribe, in a protobuf message; false is not written, so a message without
 * tag 1 reads as false.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskServerStatisticsRequest")]
  public class AskServerStatisticsRequest : global::ProtoBuf.IExtensible
  {
    public AskServerStatisticsRequest() {}
    private bool _subscribe;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"subscribe", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool subscribe { get { return _subscribe; } set { _subscribe = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
