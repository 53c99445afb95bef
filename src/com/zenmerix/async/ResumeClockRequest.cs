/*
 * A fieldless message that encodes to nothing unless unknown fields kept from a read are written
 * back.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ResumeClockRequest")]
  public class ResumeClockRequest : global::ProtoBuf.IExtensible
  {
    public ResumeClockRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
