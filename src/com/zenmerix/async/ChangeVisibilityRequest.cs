/*
 * A field-less protobuf-net message: anything read into it is parked in the extension store and
 * written back unchanged on the next serialize.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChangeVisibilityRequest")]
  public class ChangeVisibilityRequest : global::ProtoBuf.IExtensible
  {
    public ChangeVisibilityRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
