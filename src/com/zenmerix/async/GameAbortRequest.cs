/*
 * Declares no data, so protobuf-net writes only what the extension store holds, which is nothing
 * for a newly constructed instance.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameAbortRequest")]
  public class GameAbortRequest : global::ProtoBuf.IExtensible
  {
    public GameAbortRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
