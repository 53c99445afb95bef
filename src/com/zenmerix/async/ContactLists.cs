/*
 * Also field-less; it holds no list itself, only the extension store that protobuf-net fills with
 * fields it does not recognise.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ContactLists")]
  public class ContactLists : global::ProtoBuf.IExtensible
  {
    public ContactLists() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
