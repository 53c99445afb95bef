/*
 * Protobuf-net message TokenMessage with no declared fields; unknown wire fields are kept in its
 * extension object and written back.
 */
namespace com.zenmerix.game.push
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TokenMessage")]
  public class TokenMessage : global::ProtoBuf.IExtensible
  {
    public TokenMessage() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
