/*
 * Reports a change in buddy presence as two lists of player ids: those now present and those now
 * absent.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncBuddyPresencePartialUpdateRequest")]
  public class AsyncBuddyPresencePartialUpdateRequest : global::ProtoBuf.IExtensible
  {
    public AsyncBuddyPresencePartialUpdateRequest() {}
    /// <summary>
    /// Both lists are unpacked repeated varints under tags 1 and 2; duplicate ids, or an id in both
    /// lists, are kept as given, and merging appends to what the lists already hold.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _present = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(1, Name=@"present", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> present { get { return _present; } }
    private readonly global::System.Collections.Generic.List<int> _absent = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"absent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> absent { get { return _absent; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
