/*
 * Declares no data fields, only a nested enum, so any incoming fields are kept in the extension
 * object and written back as read.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncDeviceUnlinkedRequest")]
  public class AsyncDeviceUnlinkedRequest : global::ProtoBuf.IExtensible
  {
    public AsyncDeviceUnlinkedRequest() {}
    [global::ProtoBuf.ProtoContract(Name=@"ResponseStatus")]
    public enum ResponseStatus
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
