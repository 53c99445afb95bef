/*
 * Asks to join a game by its identifier, with an optional password string and a byte blob of user
 * data, as protobuf fields 1 to 3.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyJoinGameRequest")]
  public class LobbyJoinGameRequest : global::ProtoBuf.IExtensible
  {
    public LobbyJoinGameRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Starts as the empty string, which equals its DefaultValue. An empty password is therefore
    /// not written, and a message without field 2 reads back as empty rather than null.
    /// </summary>
    private string _password = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string password { get { return _password; } set { _password = value; } }
    /// <summary>
    /// Null unless set; a null array is skipped when writing, so the receiver sees field 3 as
    /// absent.
    /// </summary>
    private byte[] _user_data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"user_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] user_data { get { return _user_data; } set { _user_data = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
