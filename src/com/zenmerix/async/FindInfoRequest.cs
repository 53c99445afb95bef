/*
 * Empty contract type: nothing of its own is serialized, and unknown fields are kept through the
 * extension store on a round trip.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FindInfoRequest")]
  public class FindInfoRequest : global::ProtoBuf.IExtensible
  {
    public FindInfoRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
