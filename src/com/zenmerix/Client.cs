namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Client")]
  public class Client : global::ProtoBuf.IExtensible
  {
    public Client() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
