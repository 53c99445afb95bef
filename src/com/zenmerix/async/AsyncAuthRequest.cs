/*
 * Gathers login data in one protobuf message: the name, pass and game_type strings under tags 1 to
 * 3, plus nested Session, device and PartnerToken values under tags 4 to 6. The strings start
 * empty and the nested values start null. Either default is left out when writing, so a reader
 * sees "" or null for anything that was not sent. A nested UserAgent type is declared inside, with
 * its own extension store.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncAuthRequest")]
  public class AsyncAuthRequest : global::ProtoBuf.IExtensible
  {
    public AsyncAuthRequest() {}
    /// <summary>
    /// Strings are written as length-prefixed UTF-8; an empty value equals the default and is
    /// skipped.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name { get { return _name; } set { _name = value; } }
    private string _pass = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pass", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string pass { get { return _pass; } set { _pass = value; } }
    private string _game_type = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"game_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string game_type { get { return _game_type; } set { _game_type = value; } }
    private Session _session;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Session session { get { return _session; } set { _session = value; } }
    /// <summary>
    /// The type comes from another namespace; null leaves tag 5 out of the stream.
    /// </summary>
    private com.zenmerix.game.push.DeviceType _device;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"device", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.game.push.DeviceType device { get { return _device; } set { _device = value; } }
    private PartnerToken _partner_token;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"partner_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PartnerToken partner_token { get { return _partner_token; } set { _partner_token = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"ResponseStatus")]
    public enum ResponseStatus
    {
    }
    /// <summary>
    /// A nested message with no declared fields; anything read into it is kept in its own extension
    /// object, apart from the outer message's.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserAgent")]
    public class UserAgent : global::ProtoBuf.IExtensible
    {
      public UserAgent() {}
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
