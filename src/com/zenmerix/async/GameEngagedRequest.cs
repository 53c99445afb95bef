/*
 * Carries no fields. Its only state is an extension object, created on demand, that keeps
 * unrecognised wire data for round-tripping.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameEngagedRequest")]
  public class GameEngagedRequest : global::ProtoBuf.IExtensible
  {
    public GameEngagedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
