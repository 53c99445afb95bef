/*
 * Field-less protobuf-net message whose only state is the lazily created extension store that
 * retains unrecognised fields.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ContactList")]
  public class ContactList : global::ProtoBuf.IExtensible
  {
    public ContactList() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
