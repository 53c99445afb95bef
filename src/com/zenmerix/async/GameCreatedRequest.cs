/*
 * Serializes, through protobuf-net, the GameDetails of a new game in field 1 and an int invited_by
 * in field 2. Unknown fields met while reading are kept in the extension object, so they survive a
 * re-serialize.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameCreatedRequest")]
  public class GameCreatedRequest : global::ProtoBuf.IExtensible
  {
    public GameCreatedRequest() {}
    private GameDetails _details;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"details", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameDetails details { get { return _details; } set { _details = value; } }
    private int _invited_by;
    /// <summary>
    /// Encoded as a plain varint, so a negative value costs ten bytes. The default 0 is not written
    /// and reads back as 0 when absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"invited_by", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int invited_by { get { return _invited_by; } set { _invited_by = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
