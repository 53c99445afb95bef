/*
 * Carries no typed fields; whatever the stream holds is kept in the extension object and written
 * back as it was read.
 */
namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerPreferences")]
  public class PlayerPreferences : global::ProtoBuf.IExtensible
  {
    public PlayerPreferences() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
