namespace com.zenmerix
{
  [global::ProtoBuf.ProtoContract(Name=@"IPlayer")]
  public interface IPlayer
  {
  }
}
