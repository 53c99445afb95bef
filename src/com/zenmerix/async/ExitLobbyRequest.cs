/*
 * Field-less protobuf-net message; its only member gives the library a lazily created store for
 * unrecognised fields.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ExitLobbyRequest")]
  public class ExitLobbyRequest : global::ProtoBuf.IExtensible
  {
    public ExitLobbyRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
