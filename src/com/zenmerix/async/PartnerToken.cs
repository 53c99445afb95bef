/*
 * Holds a session token string as field 1 of a small protobuf record, next to the unknown-field
 * store.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PartnerToken")]
  public class PartnerToken : global::ProtoBuf.IExtensible
  {
    public PartnerToken() {}
    /// <summary>
    /// Initialized to empty, matching its DefaultValue. An empty token is not serialized, and an
    /// absent field reads back as empty.
    /// </summary>
    private string _sessionToken = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sessionToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sessionToken { get { return _sessionToken; } set { _sessionToken = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
