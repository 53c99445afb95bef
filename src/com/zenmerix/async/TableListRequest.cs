/*
 * Protobuf-net message TableListRequest that declares no fields; unknown wire fields are stored in
 * its extension object and written back on serialization.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TableListRequest")]
  public class TableListRequest : global::ProtoBuf.IExtensible
  {
    public TableListRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
