/*
 * Same empty extensible shape, plus a nested ERROR enum with no named members, whose values can
 * only come from casting an integer.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClockResumedRequest")]
  public class ClockResumedRequest : global::ProtoBuf.IExtensible
  {
    public ClockResumedRequest() {}
    [global::ProtoBuf.ProtoContract(Name=@"ERROR")]
    public enum ERROR
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
