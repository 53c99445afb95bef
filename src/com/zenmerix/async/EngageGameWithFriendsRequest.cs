/*
 * Combines a list of int ids under tag 1 with a nested GameConfiguration under tag 2.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EngageGameWithFriendsRequest")]
  public class EngageGameWithFriendsRequest : global::ProtoBuf.IExtensible
  {
    public EngageGameWithFriendsRequest() {}
    /// <summary>
    /// Readonly and getter-only: callers add ids to this list rather than assign a new one, and a
    /// decode appends to it. Each id is a plain varint with its own record, and an empty list
    /// writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _friends = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(1, Name=@"friends", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> friends { get { return _friends; } }
    /// <summary>
    /// A nested message; left null it is omitted, and a reader then gets null, not a
    /// GameConfiguration holding its defaults.
    /// </summary>
    private GameConfiguration _configuration;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameConfiguration configuration { get { return _configuration; } set { _configuration = value; } }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
