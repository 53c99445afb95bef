/*
 * Wraps one AsyncBuddyList under tag 1 instead of holding players directly; a null buddies value
 * is left out, so readers must handle null as well as an empty list.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncBuddyListContentRequest")]
  public class AsyncBuddyListContentRequest : global::ProtoBuf.IExtensible
  {
    public AsyncBuddyListContentRequest() {}
    private AsyncBuddyList _buddies;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buddies", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddyList buddies { get { return _buddies; } set { _buddies = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
