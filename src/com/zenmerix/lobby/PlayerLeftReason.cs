/*
 * Protobuf-net enum contract named PlayerLeftReason, declaring no named values.
 */
namespace com.zenmerix.lobby
{
  [global::ProtoBuf.ProtoContract(Name=@"PlayerLeftReason")]
  public enum PlayerLeftReason
  {
  }
}
