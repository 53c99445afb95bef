/*
 * Has nothing to serialize of its own. Unknown fields are retained in the extension object,
 * created when protobuf-net first asks for it.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeaveGameRequest")]
  public class LeaveGameRequest : global::ProtoBuf.IExtensible
  {
    public LeaveGameRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
