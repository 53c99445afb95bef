/*
 * Holds no typed data; any fields that arrive are stored in the extension object and re-emitted on
 * write.
 */
namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RematchData")]
  public class RematchData : global::ProtoBuf.IExtensible
  {
    public RematchData() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
