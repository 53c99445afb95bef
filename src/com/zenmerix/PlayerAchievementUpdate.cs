/*
 * Has no declared members beyond its extension store, so any incoming tags are kept there and
 * re-emitted when the message is written.
 */
namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerAchievementUpdate")]
  public class PlayerAchievementUpdate : global::ProtoBuf.IExtensible
  {
    public PlayerAchievementUpdate() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
