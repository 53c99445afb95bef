/*
 * Reports a connection error as one ErrorCode value under tag 1.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncConnectionErrorRequest")]
  public class AsyncConnectionErrorRequest : global::ProtoBuf.IExtensible
  {
    public AsyncConnectionErrorRequest() {}
    /// <summary>
    /// Starts at NOT_YOUR_TURN, which is also the declared default, so that code is never written
    /// and a message without tag 1 reads back as NOT_YOUR_TURN.
    /// </summary>
    private ErrorCode _code = ErrorCode.NOT_YOUR_TURN;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(ErrorCode.NOT_YOUR_TURN)]
    public ErrorCode code { get { return _code; } set { _code = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"ConnectionError")]
    public enum ConnectionError
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
