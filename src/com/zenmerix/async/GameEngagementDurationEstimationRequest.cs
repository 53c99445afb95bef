/*
 * Field-less protobuf-net contract. Anything read from the wire lands in the extension object,
 * which is built only when protobuf-net asks for it with createIfMissing true.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameEngagementDurationEstimationRequest")]
  public class GameEngagementDurationEstimationRequest : global::ProtoBuf.IExtensible
  {
    public GameEngagementDurationEstimationRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
