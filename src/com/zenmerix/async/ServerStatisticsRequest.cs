/*
 * Reports a single count of connected players as field 1, the only declared field.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ServerStatisticsRequest")]
  public class ServerStatisticsRequest : global::ProtoBuf.IExtensible
  {
    public ServerStatisticsRequest() {}
    /// <summary>
    /// A varint int; 0 is the default and is skipped, while a count of 300 takes two bytes after
    /// the tag and one of 100 takes one.
    /// </summary>
    private int _connected_players;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"connected_players", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int connected_players { get { return _connected_players; } set { _connected_players = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
