/*
 * Carries an ErrorCode under tag 1 and a text message under tag 2.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ErrorRequest")]
  public class ErrorRequest : global::ProtoBuf.IExtensible
  {
    public ErrorRequest() {}
    /// <summary>
    /// NOT_YOUR_TURN is both the initial value and the declared default, so that code is never
    /// written. A reader gets it whenever tag 1 is absent, and a message with code NOT_YOUR_TURN
    /// and msg "" encodes to zero bytes.
    /// </summary>
    private ErrorCode _code = ErrorCode.NOT_YOUR_TURN;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(ErrorCode.NOT_YOUR_TURN)]
    public ErrorCode code { get { return _code; } set { _code = value; } }
    private string _msg = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string msg { get { return _msg; } set { _msg = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
