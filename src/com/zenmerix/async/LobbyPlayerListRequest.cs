/*
 * Carries a player list as one byte array in field 1; its layout is not decoded by this class.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyPlayerListRequest")]
  public class LobbyPlayerListRequest : global::ProtoBuf.IExtensible
  {
    public LobbyPlayerListRequest() {}
    /// <summary>
    /// Null unless assigned, and a null array is skipped on write; the field stays null when a read
    /// finds no field 1.
    /// </summary>
    private byte[] _player_list;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] player_list { get { return _player_list; } set { _player_list = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
