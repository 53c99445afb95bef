/*
 * Sends a byte payload to chosen recipients within a game. It carries the game identifier, a
 * repeated list of recipient integer identifiers, and the data.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MulticastDataRequest")]
  public class MulticastDataRequest : global::ProtoBuf.IExtensible
  {
    public MulticastDataRequest() {}
    private long _game_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// Readonly and created up front, so callers add to it instead of assigning. A read appends
    /// each incoming element to this list. It is not packed: each id gets its own tag, and an empty
    /// list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _recipient_ids = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"recipient_ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> recipient_ids { get { return _recipient_ids; } }
    /// <summary>
    /// Null means field 3 is omitted; a reader that finds no field 3 leaves this null.
    /// </summary>
    private byte[] _data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] data { get { return _data; } set { _data = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
