/*
 * Has no fields of its own and serializes to zero bytes when new; undeclared fields met while
 * reading are preserved.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RematchAcceptedRequest")]
  public class RematchAcceptedRequest : global::ProtoBuf.IExtensible
  {
    public RematchAcceptedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
