/*
 * Reports a refused join as a game identifier and a cause code. Both are optional protobuf fields
 * and are left off the wire while they hold their defaults.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LobbyJoinDeniedRequest")]
  public class LobbyJoinDeniedRequest : global::ProtoBuf.IExtensible
  {
    public LobbyJoinDeniedRequest() {}
    private long _game_id;
    /// <summary>
    /// Encoded as a varint. Zero is the default, so a game_id of 0 is not written, and it reads
    /// back as 0 when absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"game_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long game_id { get { return _game_id; } set { _game_id = value; } }
    /// <summary>
    /// The initializer and the DefaultValue both say Other. So Other is never written, and a
    /// message without field 2 still yields Other.
    /// </summary>
    private com.zenmerix.async.LobbyJoinDeniedRequest.JoinError _cause = com.zenmerix.async.LobbyJoinDeniedRequest.JoinError.Other;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cause", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(com.zenmerix.async.LobbyJoinDeniedRequest.JoinError.Other)]
    public com.zenmerix.async.LobbyJoinDeniedRequest.JoinError cause { get { return _cause; } set { _cause = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"JoinError")]
    public enum JoinError
    {
      /// <summary>
      /// Wire value 1 maps to Other; protobuf-net matches incoming numbers for the cause field
      /// against this list.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"Other", Value=1)]
      Other = 1
    }
    [global::ProtoBuf.ProtoContract(Name=@"Reason")]
    public enum Reason
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
