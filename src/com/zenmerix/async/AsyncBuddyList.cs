/*
 * Holds a repeated list of Player messages under tag 1, each written as its own entry. The list is
 * created once and read only through its getter, so merging a stream into an existing instance
 * appends to its contents.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncBuddyList")]
  public class AsyncBuddyList : global::ProtoBuf.IExtensible
  {
    public AsyncBuddyList() {}
    private readonly global::System.Collections.Generic.List<com.zenmerix.Player> _player = new global::System.Collections.Generic.List<com.zenmerix.Player>();
    [global::ProtoBuf.ProtoMember(1, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.zenmerix.Player> player { get { return _player; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
