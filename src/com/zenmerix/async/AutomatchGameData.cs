/*
 * Groups four nested protobuf-net message types under one outer message, and none of the five
 * declares a data field. Each of them round-trips whatever it reads only through its own extension
 * store. The stores are separate, so bytes read into a nested Property stay in that Property's
 * store and not in the outer object's store.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AutomatchGameData")]
  public class AutomatchGameData : global::ProtoBuf.IExtensible
  {
    public AutomatchGameData() {}
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OnlineFeature")]
    public class OnlineFeature : global::ProtoBuf.IExtensible
    {
      public OnlineFeature() {}
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Property")]
    public class Property : global::ProtoBuf.IExtensible
    {
      public Property() {}
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Requirement")]
    public class Requirement : global::ProtoBuf.IExtensible
    {
      public Requirement() {}
      /// <summary>
      /// Function declares no named members, so in this code its values come only from integer
      /// casts, with 0 as the default.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name=@"Function")]
      public enum Function
      {
      }
      /// <summary>
      /// Type has no members either, and inside Requirement this name hides System.Type, so code
      /// here that needs the framework type must qualify it.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name=@"Type")]
      public enum Type
      {
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Value")]
    public class Value : global::ProtoBuf.IExtensible
    {
      public Value() {}
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Extensible.GetExtensionObject creates the outer store lazily, only when createIfMissing is
    /// true; otherwise it returns whatever is already held.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
