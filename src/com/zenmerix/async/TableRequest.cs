/*
 * Protobuf-net message TableRequest with no fields of its own, a nested GameDetail message and a
 * nested Type enum contract that declares no named values. Each message keeps unknown wire fields
 * in its own extension object, so the outer and nested messages never share them.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TableRequest")]
  public class TableRequest : global::ProtoBuf.IExtensible
  {
    public TableRequest() {}
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameDetail")]
    public class GameDetail : global::ProtoBuf.IExtensible
    {
      public GameDetail() {}
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
