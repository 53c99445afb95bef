/*
 * Names a removed buddy through an AsyncBuddy id wrapper rather than a full Player record; a null
 * removed_buddy counts as absent and is not written.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncBuddyRemovedRequest")]
  public class AsyncBuddyRemovedRequest : global::ProtoBuf.IExtensible
  {
    public AsyncBuddyRemovedRequest() {}
    private AsyncBuddy _removed_buddy;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"removed_buddy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddy removed_buddy { get { return _removed_buddy; } set { _removed_buddy = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
