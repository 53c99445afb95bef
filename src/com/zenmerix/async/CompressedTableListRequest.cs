/*
 * Empty request contract; an instance encodes to zero bytes unless its extension store holds
 * unknown fields from an earlier read.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompressedTableListRequest")]
  public class CompressedTableListRequest : global::ProtoBuf.IExtensible
  {
    public CompressedTableListRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
