/*
 * Protobuf-net message EnablePushNotification that declares no fields; unknown wire fields are
 * stored in its extension object and re-emitted.
 */
namespace com.zenmerix.game.push
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnablePushNotification")]
  public class EnablePushNotification : global::ProtoBuf.IExtensible
  {
    public EnablePushNotification() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
