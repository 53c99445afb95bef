namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Achievement")]
  public class Achievement : global::ProtoBuf.IExtensible
  {
    public Achievement() {}
    [global::ProtoBuf.ProtoContract(Name=@"Status")]
    public enum Status
    {
    }
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
    }
    [global::ProtoBuf.ProtoContract(Name=@"Unicity")]
    public enum Unicity
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
