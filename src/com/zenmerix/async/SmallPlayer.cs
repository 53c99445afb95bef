/*
 * Describes a player in compact form using six fields: an integer identifier, a name, karma, rank,
 * a floating-point rank score and a games count. Every field is optional and is skipped while it
 * holds its default, so a fresh instance encodes to nothing.
 */
namespace com.zenmerix.async
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SmallPlayer")]
  public class SmallPlayer : global::ProtoBuf.IExtensible
  {
    public SmallPlayer() {}
    /// <summary>
    /// Field 1, a varint int left out when 0.
    /// </summary>
    private int _w_w_w_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"w_w_w_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int w_w_w_id { get { return _w_w_w_id; } set { _w_w_w_id = value; } }
    /// <summary>
    /// Empty by default and then not written; an absent field reads back as the empty string.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name { get { return _name; } set { _name = value; } }
    /// <summary>
    /// Negative karma is allowed by the type but costs ten bytes, since int varints are
    /// sign-extended to 64 bits.
    /// </summary>
    private int _karma;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"karma", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int karma { get { return _karma; } set { _karma = value; } }
    private int _rank;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank { get { return _rank; } set { _rank = value; } }
    /// <summary>
    /// DataFormat.Default makes a float a fixed 32-bit field, so any non-zero score takes four
    /// bytes regardless of magnitude; 0 is skipped.
    /// </summary>
    private float _rank_score;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rank_score", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float rank_score { get { return _rank_score; } set { _rank_score = value; } }
    /// <summary>
    /// Varint; a count of 0 games writes nothing, and an absent field yields 0.
    /// </summary>
    private int _nb_games;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"nb_games", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int nb_games { get { return _nb_games; } set { _nb_games = value; } }
    [global::ProtoBuf.ProtoContract(Name=@"Status")]
    public enum Status
    {
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
