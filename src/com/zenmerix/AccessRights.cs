namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AccessRights")]
  public class AccessRights : global::ProtoBuf.IExtensible
  {
    public AccessRights() {}
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Right")]
    public class Right : global::ProtoBuf.IExtensible
    {
      public Right() {}
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
