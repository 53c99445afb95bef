/*
 * Carries a nested GameConfiguration (field 1) and a string password (field 2). Unknown fields are
 * preserved in the extension object.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyCreateGameRequest")]
  public class LobbyCreateGameRequest : global::ProtoBuf.IExtensible
  {
    public LobbyCreateGameRequest() {}
    private GameConfiguration _configuration;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameConfiguration configuration { get { return _configuration; } set { _configuration = value; } }
    /// <summary>
    /// Starts as an empty string rather than null. Because that matches DefaultValue, an unchanged
    /// password is not written and decodes back to the same empty value.
    /// </summary>
    private string _password = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string password { get { return _password; } set { _password = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
