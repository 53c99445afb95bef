/*
 * No declared fields: whatever the contract carries survives only in the extension store, so
 * reading and rewriting the message keeps those bytes intact.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompressedTableList")]
  public class CompressedTableList : global::ProtoBuf.IExtensible
  {
    public CompressedTableList() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
