/*
 * Declares no fields of its own, so every field met while reading goes into the extension object
 * and is written back unchanged.
 */
namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerAchievement")]
  public class PlayerAchievement : global::ProtoBuf.IExtensible
  {
    public PlayerAchievement() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
