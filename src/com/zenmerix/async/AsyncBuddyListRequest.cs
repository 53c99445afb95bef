/*
 * Declares no fields, so any incoming tags are kept in the extension object and written back as
 * read.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncBuddyListRequest")]
  public class AsyncBuddyListRequest : global::ProtoBuf.IExtensible
  {
    public AsyncBuddyListRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
