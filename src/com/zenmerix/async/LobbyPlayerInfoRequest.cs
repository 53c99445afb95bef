/*
 * Wraps a single Player message as field 1, sent as a nested length-prefixed record.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyPlayerInfoRequest")]
  public class LobbyPlayerInfoRequest : global::ProtoBuf.IExtensible
  {
    public LobbyPlayerInfoRequest() {}
    /// <summary>
    /// Null by default. When null the field is not written, and a reader that finds no field 1
    /// leaves it null.
    /// </summary>
    private com.zenmerix.Player _player;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public com.zenmerix.Player player { get { return _player; } set { _player = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
