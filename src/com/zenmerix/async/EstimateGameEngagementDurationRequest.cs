/*
 * No fields are declared here, so every instance serializes as an empty message unless unknown
 * fields from an earlier read sit in its extension store.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EstimateGameEngagementDurationRequest")]
  public class EstimateGameEngagementDurationRequest : global::ProtoBuf.IExtensible
  {
    public EstimateGameEngagementDurationRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
