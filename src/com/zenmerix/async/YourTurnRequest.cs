/*
 * Protobuf-net message YourTurnRequest that declares no fields; unknown wire fields are kept in
 * its extension object and written back.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"YourTurnRequest")]
  public class YourTurnRequest : global::ProtoBuf.IExtensible
  {
    public YourTurnRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
