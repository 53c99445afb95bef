/*
 * Holds one player's record as a protobuf-net message with ten optional fields under tags 1 to 10,
 * each kept in a private backing field behind a property that neither checks nor changes values.
 * When writing, a field equal to its declared default (0, 0f, false, "" or null) is left out. When
 * reading, an absent field keeps the constructor's value, which is that same default. Tags this
 * class does not declare are kept in the extension object, so they survive a read followed by a
 * write.
 */
namespace com.zenmerix
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Player")]
  public class Player : global::ProtoBuf.IExtensible
  {
    public Player() {}
    private int _id;
    /// <summary>
    /// Encoded as a plain varint, so a small positive id takes one or two bytes while any negative
    /// id takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id { get { return _id; } set { _id = value; } }
    private int _w_w_w_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"w_w_w_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int w_w_w_id { get { return _w_w_w_id; } set { _w_w_w_id = value; } }
    /// <summary>
    /// Starts as "" rather than null, so a message without tag 3 reads back as an empty name, and
    /// an empty name is never written.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name { get { return _name; } set { _name = value; } }
    private int _karma;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"karma", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int karma { get { return _karma; } set { _karma = value; } }
    private int _rank;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank { get { return _rank; } set { _rank = value; } }
    private float _rank_score;
    /// <summary>
    /// Always written as a fixed four-byte float; 0f is the default and is skipped.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rank_score", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float rank_score { get { return _rank_score; } set { _rank_score = value; } }
    private int _nb_games;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"nb_games", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int nb_games { get { return _nb_games; } set { _nb_games = value; } }
    private bool _is_bot;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"is_bot", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_bot { get { return _is_bot; } set { _is_bot = value; } }
    private Avatar _avatar;
    /// <summary>
    /// Nested message; null counts as absent and is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"avatar", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Avatar avatar { get { return _avatar; } set { _avatar = value; } }
    private bool _is_active;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"is_active", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool is_active { get { return _is_active; } set { _is_active = value; } }
    /// <summary>
    /// Stays null until unknown fields arrive while reading or an extension is requested with
    /// createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
