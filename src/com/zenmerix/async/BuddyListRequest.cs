/*
 * Holds two nested enums, Action and Kind, neither with named members. The message's only state is
 * the protobuf-net extension store for fields it does not recognise.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BuddyListRequest")]
  public class BuddyListRequest : global::ProtoBuf.IExtensible
  {
    public BuddyListRequest() {}
    [global::ProtoBuf.ProtoContract(Name=@"Action")]
    public enum Action
    {
    }
    [global::ProtoBuf.ProtoContract(Name=@"Kind")]
    public enum Kind
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
