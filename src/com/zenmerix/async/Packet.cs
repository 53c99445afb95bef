/*
 * Wraps one Message as field 1, giving a single outer record type in which a payload is nested.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Packet")]
  public class Packet : global::ProtoBuf.IExtensible
  {
    public Packet() {}
    /// <summary>
    /// Null leaves the packet empty on the wire; a non-null payload is written as a length-prefixed
    /// nested message.
    /// </summary>
    private Message _payload;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"payload", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Message payload { get { return _payload; } set { _payload = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
