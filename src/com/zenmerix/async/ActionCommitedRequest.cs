/*
 * Declares no fields, so any data read into it lives in the extension object and goes back out
 * unchanged on write.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActionCommitedRequest")]
  public class ActionCommitedRequest : global::ProtoBuf.IExtensible
  {
    public ActionCommitedRequest() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
