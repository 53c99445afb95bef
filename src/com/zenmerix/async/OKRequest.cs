/*
 * Declares no fields and encodes to zero bytes when fresh; any unrecognized fields read into it
 * are held and written back.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OKRequest")]
  public class OKRequest : global::ProtoBuf.IExtensible
  {
    public OKRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
