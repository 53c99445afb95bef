/*
 * Protobuf-net message contract StartGameRequest that declares no fields; any fields read from the
 * wire are kept in its extension object and written back when it is serialized.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartGameRequest")]
  public class StartGameRequest : global::ProtoBuf.IExtensible
  {
    public StartGameRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
