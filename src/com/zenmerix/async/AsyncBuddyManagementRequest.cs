/*
 * Asks for one buddy to be added or removed, as an Operation value plus the AsyncBuddy it applies
 * to.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncBuddyManagementRequest")]
  public class AsyncBuddyManagementRequest : global::ProtoBuf.IExtensible
  {
    public AsyncBuddyManagementRequest() {}
    /// <summary>
    /// The enum has no zero member, so the field starts at ADD; ADD is also the declared default
    /// and is never written, so a message without tag 1 reads back as ADD and only REMOVE appears
    /// on the wire.
    /// </summary>
    private com.zenmerix.async.AsyncBuddyManagementRequest.Operation _operation = com.zenmerix.async.AsyncBuddyManagementRequest.Operation.ADD;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"operation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(com.zenmerix.async.AsyncBuddyManagementRequest.Operation.ADD)]
    public com.zenmerix.async.AsyncBuddyManagementRequest.Operation operation { get { return _operation; } set { _operation = value; } }
    /// <summary>
    /// Nested id wrapper; null counts as absent and is skipped.
    /// </summary>
    private AsyncBuddy _buddy;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buddy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddy buddy { get { return _buddy; } set { _buddy = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"Operation")]
    public enum Operation
    {
      [global::ProtoBuf.ProtoEnum(Name=@"ADD", Value=1)]
      ADD = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"REMOVE", Value=2)]
      REMOVE = 2
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
