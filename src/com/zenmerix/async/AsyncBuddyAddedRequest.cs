/*
 * Carries the full Player record of a buddy that was added, while the removal message carries only
 * an AsyncBuddy id; a null added_buddy is not written.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncBuddyAddedRequest")]
  public class AsyncBuddyAddedRequest : global::ProtoBuf.IExtensible
  {
    public AsyncBuddyAddedRequest() {}
    private com.zenmerix.Player _added_buddy;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"added_buddy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.Player added_buddy { get { return _added_buddy; } set { _added_buddy = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
