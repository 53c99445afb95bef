/*
 * Defines the envelope that protobuf-net reads and writes for every message. It holds two plain
 * integers, request_number and id, plus one nullable reference slot for each message kind, and
 * each slot is bound to its own wire field number. A sender fills the integers and sets the slot
 * for the kind it sends. A receiver deserializes the envelope and finds the kind by checking which
 * slots came back non-null. Nothing in the class links one slot to another, so deciding which slot
 * to set and which to look at is left to the code using it. Field numbers this class does not
 * declare are kept in an extension object, so they survive a read-and-rewrite pass.
 */
namespace com.zenmerix.async
{
    /// <summary>
    /// protobuf-net uses the contract name when it emits a schema for this type. The binary wire
    /// format never carries the name, so renaming the class or this string leaves the encoded bytes
    /// unchanged. Serializable separately opts the type into the runtime's own serializers and has
    /// no effect on the protobuf encoding below.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Message")]
  public class Message : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates instances through this parameterless constructor when it deserializes.
    /// It then assigns only the fields found on the wire, so every member absent from the input
    /// keeps its CLR default: zero for the two integers and null for every payload slot.
    /// </summary>
    public Message() {}
    /// <summary>
    /// Backing store for request_number. The class never reads, compares or increments it, so any
    /// pairing, counting or wraparound past int.MaxValue is handled by the code that fills and
    /// reads envelopes.
    /// </summary>
    private int _request_number;
    /// <summary>
    /// Field 1 with TwosComplement is a plain varint, so its key is the single byte 08. A
    /// non-negative value costs one to five bytes; for example, 300 encodes as 08 AC 02. A negative
    /// value is sign-extended to 64 bits and always takes ten value bytes, so -1 costs eleven bytes
    /// in all. Because the declared default is 0, a zero is skipped on write and reads back as 0.
    /// An explicit zero and an absent field therefore look the same to a receiver.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"request_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int request_number
    {
      get { return _request_number; }
      // The setter stores whatever int it is given, with no range check, so negative values reach
      // the wire unchanged.
      set { _request_number = value; }
    }
    /// <summary>
    /// Backing store for id, another integer that the class only carries. With field number 2 its
    /// key is the single byte 10, and, as with request_number, a value of 0 adds no bytes to the
    /// output.
    /// </summary>
    private int _id;
    /// <summary>
    /// Fields 1 and 2 are the only numbers below 16 in this contract, so they are the only members
    /// whose keys fit in one byte. Every payload slot uses a number from 100 to 777 and pays a
    /// two-byte key. If field 2 appears twice in the input, the usual last-value-wins rule for
    /// scalar fields leaves the later value here.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Every payload slot follows the same pattern: a reference that stays null unless a sender
    /// sets it or the input carries its field number. A null slot produces no bytes, so an envelope
    /// costs only its set slots. Presence, not content, is the signal. A set slot whose object has
    /// no fields still encodes as a key plus a zero length, and it deserializes as a non-null,
    /// empty object.
    /// </summary>
    private AsyncAuthRequest _async_auth_request;
    /// <summary>
    /// Field 400 is written as a length-delimited embedded message. Its key is (400 &lt;&lt; 3) | 2
    /// = 3202, sent as the varint bytes 82 19, followed by the nested message's length and then its
    /// bytes. Changing this number, or giving it to another slot as well, would make peers built
    /// against 400 read these bytes into the wrong slot or keep them as unknown data.
    /// </summary>
    [global::ProtoBuf.ProtoMember(400, IsRequired = false, Name=@"async_auth_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncAuthRequest async_auth_request
    {
      // Reading the property never creates an object, so a null result reliably means this slot
      // was neither set nor present in the input.
      get { return _async_auth_request; }
      // Assignment keeps the caller's reference rather than a copy. Changing the request object
      // after setting it therefore changes what a later serialization of this envelope writes.
      set { _async_auth_request = value; }
    }
    /// <summary>
    /// Slots 412 and 413 are declared before 406 and 407. Readers accept fields in any order, and a
    /// field's identity comes only from the number in ProtoMember, so moving declarations around
    /// does not affect compatibility.
    /// </summary>
    private AsyncUnlinkDeviceRequest _async_unlink_device_request;
    [global::ProtoBuf.ProtoMember(412, IsRequired = false, Name=@"async_unlink_device_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncUnlinkDeviceRequest async_unlink_device_request
    {
      get { return _async_unlink_device_request; }
      set { _async_unlink_device_request = value; }
    }
    /// <summary>
    /// This slot is independent of its neighbors. Setting it together with 412 writes both, and a
    /// receiver that tests 412 first and stops will never see this one.
    /// </summary>
    private AsyncDeviceUnlinkedRequest _async_device_unlinked_request;
    [global::ProtoBuf.ProtoMember(413, IsRequired = false, Name=@"async_device_unlinked_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncDeviceUnlinkedRequest async_device_unlinked_request
    {
      get { return _async_device_unlinked_request; }
      set { _async_device_unlinked_request = value; }
    }
    /// <summary>
    /// A length prefix comes before the nested bytes of field 406 (key 3250). A reader that does
    /// not map 406 can therefore skip the exact span without knowing the nested type.
    /// </summary>
    private AsyncConnectedRequest _async_connected_request;
    [global::ProtoBuf.ProtoMember(406, IsRequired = false, Name=@"async_connected_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncConnectedRequest async_connected_request
    {
      get { return _async_connected_request; }
      set { _async_connected_request = value; }
    }
    /// <summary>
    /// Field 407 (key 3258) is an ordinary optional slot. Nothing here clears another slot when
    /// this one is set, or the other way round.
    /// </summary>
    private AsyncConnectionErrorRequest _async_connection_error_request;
    [global::ProtoBuf.ProtoMember(407, IsRequired = false, Name=@"async_connection_error_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncConnectionErrorRequest async_connection_error_request
    {
      get { return _async_connection_error_request; }
      set { _async_connection_error_request = value; }
    }
    /// <summary>
    /// Field 401 encodes its key as 3210 (bytes 8A 19). Every number from 400 to 415 is taken by a
    /// slot in this block, so a new slot needs a number checked against the whole class.
    /// </summary>
    private AsyncDisconnectRequest _async_disconnect_request;
    [global::ProtoBuf.ProtoMember(401, IsRequired = false, Name=@"async_disconnect_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncDisconnectRequest async_disconnect_request
    {
      get { return _async_disconnect_request; }
      set { _async_disconnect_request = value; }
    }
    /// <summary>
    /// protobuf-net builds an instance for field 402 only if that number appears in the input. If
    /// 402 appears twice, the second occurrence is merged into the first object rather than
    /// replacing it, which is the rule for repeated embedded-message fields.
    /// </summary>
    private EngageGameRequest _engage_game_request;
    [global::ProtoBuf.ProtoMember(402, IsRequired = false, Name=@"engage_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public EngageGameRequest engage_game_request
    {
      get { return _engage_game_request; }
      set { _engage_game_request = value; }
    }
    /// <summary>
    /// The class offers no member that reports which slot is set. Finding the kind of an incoming
    /// envelope means testing slots for null one at a time, and the order of those tests decides
    /// the result when more than one slot is set.
    /// </summary>
    private GameEngagedRequest _game_engaged_request;
    [global::ProtoBuf.ProtoMember(403, IsRequired = false, Name=@"game_engaged_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameEngagedRequest game_engaged_request
    {
      get { return _game_engaged_request; }
      set { _game_engaged_request = value; }
    }
    /// <summary>
    /// Field 410 is declared after 405 in the source but numbered after 409. Reading the file top
    /// to bottom is therefore no guide to which numbers are free.
    /// </summary>
    private DisengageGameRequest _disengage_game_request;
    [global::ProtoBuf.ProtoMember(410, IsRequired = false, Name=@"disengage_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DisengageGameRequest disengage_game_request
    {
      get { return _disengage_game_request; }
      set { _disengage_game_request = value; }
    }
    /// <summary>
    /// Field 411's key is (411 &lt;&lt; 3) | 2 = 3290, sent as the two bytes DA 19.
    /// </summary>
    private GameDisengagedRequest _game_disengaged_request;
    [global::ProtoBuf.ProtoMember(411, IsRequired = false, Name=@"game_disengaged_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameDisengagedRequest game_disengaged_request
    {
      get { return _game_disengaged_request; }
      set { _game_disengaged_request = value; }
    }
    /// <summary>
    /// DefaultValue(null) on a reference slot matches what protobuf-net does anyway, since null
    /// members are never written. It states that an absent field and a null value mean the same
    /// thing here.
    /// </summary>
    private GameCreatedRequest _game_created_request;
    [global::ProtoBuf.ProtoMember(404, IsRequired = false, Name=@"game_created_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameCreatedRequest game_created_request
    {
      get { return _game_created_request; }
      set { _game_created_request = value; }
    }
    /// <summary>
    /// The nested object is encoded by whatever contract its own type declares. This envelope
    /// contributes only the key for field 405 and the length prefix around those bytes.
    /// </summary>
    private EngageGameWithFriendsRequest _engage_game_with_friends_request;
    [global::ProtoBuf.ProtoMember(405, IsRequired = false, Name=@"engage_game_with_friends_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public EngageGameWithFriendsRequest engage_game_with_friends_request
    {
      get { return _engage_game_with_friends_request; }
      set { _engage_game_with_friends_request = value; }
    }
    /// <summary>
    /// Field 408 (key 3266). As with every slot, a zero-field object still counts as present once
    /// assigned.
    /// </summary>
    private AskServerStatisticsRequest _ask_server_statistics_request;
    [global::ProtoBuf.ProtoMember(408, IsRequired = false, Name=@"ask_server_statistics_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AskServerStatisticsRequest ask_server_statistics_request
    {
      get { return _ask_server_statistics_request; }
      set { _ask_server_statistics_request = value; }
    }
    /// <summary>
    /// Field 409 (key 3274) is independent of 408. Each slot is written or skipped purely on its
    /// own null check.
    /// </summary>
    private ServerStatisticsRequest _server_statistics_request;
    [global::ProtoBuf.ProtoMember(409, IsRequired = false, Name=@"server_statistics_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ServerStatisticsRequest server_statistics_request
    {
      get { return _server_statistics_request; }
      set { _server_statistics_request = value; }
    }
    /// <summary>
    /// Field 414 (key 3314) uses the same embedded-message encoding. Its nested length is written
    /// as a varint, so payloads under 128 bytes need one length byte.
    /// </summary>
    private EstimateGameEngagementDurationRequest _estimate_game_engagement_duration_request;
    [global::ProtoBuf.ProtoMember(414, IsRequired = false, Name=@"estimate_game_engagement_duration_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public EstimateGameEngagementDurationRequest estimate_game_engagement_duration_request
    {
      get { return _estimate_game_engagement_duration_request; }
      set { _estimate_game_engagement_duration_request = value; }
    }
    /// <summary>
    /// Field 415 is the highest number in the 400 block. Its key, 3322, still fits in two bytes, as
    /// does the key of any field number up to 2047.
    /// </summary>
    private GameEngagementDurationEstimationRequest _game_engagement_duration_estimation_request;
    [global::ProtoBuf.ProtoMember(415, IsRequired = false, Name=@"game_engagement_duration_estimation_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameEngagementDurationEstimationRequest game_engagement_duration_estimation_request
    {
      get { return _game_engagement_duration_estimation_request; }
      set { _game_engagement_duration_estimation_request = value; }
    }
    /// <summary>
    /// Field 500 begins the 500 block. Its key is (500 &lt;&lt; 3) | 2 = 4002, sent as the bytes A2
    /// 1F.
    /// </summary>
    private ActionRequiredRequest _action_required_request;
    [global::ProtoBuf.ProtoMember(500, IsRequired = false, Name=@"action_required_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ActionRequiredRequest action_required_request
    {
      get { return _action_required_request; }
      set { _action_required_request = value; }
    }
    /// <summary>
    /// Field 501 (key 4010). Whatever the nested type holds is opaque to this class, which passes
    /// it through as a length-delimited block.
    /// </summary>
    private CommitActionRequest _commit_action_request;
    [global::ProtoBuf.ProtoMember(501, IsRequired = false, Name=@"commit_action_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CommitActionRequest commit_action_request
    {
      get { return _commit_action_request; }
      set { _commit_action_request = value; }
    }
    /// <summary>
    /// The member keeps the spelling action_commited. The Name string matters only for generated
    /// schemas and text formats, while the binary contract depends on field 523 alone.
    /// </summary>
    private ActionCommitedRequest _action_commited_request;
    [global::ProtoBuf.ProtoMember(523, IsRequired = false, Name=@"action_commited_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ActionCommitedRequest action_commited_request
    {
      get { return _action_commited_request; }
      set { _action_commited_request = value; }
    }
    /// <summary>
    /// Field 502 (key 4018). Setting this slot alongside the others from the same block writes
    /// every set slot, one after another, with no grouping.
    /// </summary>
    private MulticastDataRequest _multicast_data_request;
    [global::ProtoBuf.ProtoMember(502, IsRequired = false, Name=@"multicast_data_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MulticastDataRequest multicast_data_request
    {
      get { return _multicast_data_request; }
      set { _multicast_data_request = value; }
    }
    /// <summary>
    /// Field 503 (key 4026). A receiver that reads this slot gets a fresh object built by
    /// protobuf-net, not one shared with the sender's envelope.
    /// </summary>
    private ClientDataRequest _client_data_request;
    [global::ProtoBuf.ProtoMember(503, IsRequired = false, Name=@"client_data_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClientDataRequest client_data_request
    {
      get { return _client_data_request; }
      set { _client_data_request = value; }
    }
    /// <summary>
    /// Field 524 (key 4194) is declared among the 500-block numbers but sits above 523. Numeric
    /// order and declaration order differ throughout this block.
    /// </summary>
    private MulticastChatRequest _multicast_chat_request;
    [global::ProtoBuf.ProtoMember(524, IsRequired = false, Name=@"multicast_chat_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MulticastChatRequest multicast_chat_request
    {
      get { return _multicast_chat_request; }
      set { _multicast_chat_request = value; }
    }
    /// <summary>
    /// Field 525 (key 4202). If this slot is absent from the input, the property stays null rather
    /// than holding an empty instance.
    /// </summary>
    private ClientChatRequest _client_chat_request;
    [global::ProtoBuf.ProtoMember(525, IsRequired = false, Name=@"client_chat_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClientChatRequest client_chat_request
    {
      get { return _client_chat_request; }
      set { _client_chat_request = value; }
    }
    /// <summary>
    /// Field 526 (key 4210). As with the others, the setter performs no validation of the object it
    /// receives.
    /// </summary>
    private ClientChatBlockedRequest _client_chat_blocked_request;
    [global::ProtoBuf.ProtoMember(526, IsRequired = false, Name=@"client_chat_blocked_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClientChatBlockedRequest client_chat_blocked_request
    {
      get { return _client_chat_blocked_request; }
      set { _client_chat_blocked_request = value; }
    }
    /// <summary>
    /// Field 535 (key 4282) is placed among the chat slots in the source. Its number alone fixes
    /// its identity on the wire.
    /// </summary>
    private GetChatHistoryRequest _get_chat_history_request;
    [global::ProtoBuf.ProtoMember(535, IsRequired = false, Name=@"get_chat_history_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GetChatHistoryRequest get_chat_history_request
    {
      get { return _get_chat_history_request; }
      set { _get_chat_history_request = value; }
    }
    /// <summary>
    /// Field 536 (key 4290). Because nested lengths are varints, a nested body of 128 to 16383
    /// bytes needs two length bytes.
    /// </summary>
    private ClientChatHistoryRequest _client_chat_history_request;
    [global::ProtoBuf.ProtoMember(536, IsRequired = false, Name=@"client_chat_history_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClientChatHistoryRequest client_chat_history_request
    {
      get { return _client_chat_history_request; }
      set { _client_chat_history_request = value; }
    }
    /// <summary>
    /// Field 504 (key 4034) is declared after 536. Reordering these declarations changes nothing in
    /// the encoded bytes.
    /// </summary>
    private PlayerTimeoutRequest _player_timeout_request;
    [global::ProtoBuf.ProtoMember(504, IsRequired = false, Name=@"player_timeout_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerTimeoutRequest player_timeout_request
    {
      get { return _player_timeout_request; }
      set { _player_timeout_request = value; }
    }
    /// <summary>
    /// The error slot is just another optional slot. It can arrive alongside other payloads, and
    /// the class does nothing to give it precedence over them.
    /// </summary>
    private ErrorRequest _error_request;
    [global::ProtoBuf.ProtoMember(505, IsRequired = false, Name=@"error_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ErrorRequest error_request
    {
      get { return _error_request; }
      set { _error_request = value; }
    }
    /// <summary>
    /// Field 506 (key 4050). A null here only means this kind was not part of this envelope.
    /// </summary>
    private PlayerPresenceUpdateRequest _player_presence_update_request;
    [global::ProtoBuf.ProtoMember(506, IsRequired = false, Name=@"player_presence_update_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerPresenceUpdateRequest player_presence_update_request
    {
      get { return _player_presence_update_request; }
      set { _player_presence_update_request = value; }
    }
    /// <summary>
    /// Field 507 (key 4058) is written only when the slot is non-null, so an envelope never carries
    /// an implicit empty object for it.
    /// </summary>
    private GameOverRequest _game_over_request;
    [global::ProtoBuf.ProtoMember(507, IsRequired = false, Name=@"game_over_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameOverRequest game_over_request
    {
      get { return _game_over_request; }
      set { _game_over_request = value; }
    }
    /// <summary>
    /// Field 508 (key 4066). Duplicate occurrences in one input are merged into a single object, as
    /// with every embedded slot.
    /// </summary>
    private GameOutcomeRequest _game_outcome_request;
    [global::ProtoBuf.ProtoMember(508, IsRequired = false, Name=@"game_outcome_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameOutcomeRequest game_outcome_request
    {
      get { return _game_outcome_request; }
      set { _game_outcome_request = value; }
    }
    /// <summary>
    /// Field 522 (key 4178) is declared between 508 and 529. A number's position in the source is
    /// unrelated to its value.
    /// </summary>
    private GameOutcomeConfirmationRequest _game_outcome_confirmation_request;
    [global::ProtoBuf.ProtoMember(522, IsRequired = false, Name=@"game_outcome_confirmation_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameOutcomeConfirmationRequest game_outcome_confirmation_request
    {
      get { return _game_outcome_confirmation_request; }
      set { _game_outcome_confirmation_request = value; }
    }
    /// <summary>
    /// Field 529 (key 4234). An empty nested object still produces three bytes here: two key bytes
    /// and a zero length.
    /// </summary>
    private GameAbortRequest _game_abort_request;
    [global::ProtoBuf.ProtoMember(529, IsRequired = false, Name=@"game_abort_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameAbortRequest game_abort_request
    {
      get { return _game_abort_request; }
      set { _game_abort_request = value; }
    }
    /// <summary>
    /// Field 530 (key 4242). Each slot's presence is tested independently when reading.
    /// </summary>
    private GameAbortedRequest _game_aborted_request;
    [global::ProtoBuf.ProtoMember(530, IsRequired = false, Name=@"game_aborted_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameAbortedRequest game_aborted_request
    {
      get { return _game_aborted_request; }
      set { _game_aborted_request = value; }
    }
    /// <summary>
    /// Field 531 (key 4250). Every number from 522 to 547 is taken by some slot in this class, so a
    /// new slot needs a number checked against the full list.
    /// </summary>
    private GameAbortedConfirmationRequest _game_aborted_confirmation_request;
    [global::ProtoBuf.ProtoMember(531, IsRequired = false, Name=@"game_aborted_confirmation_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameAbortedConfirmationRequest game_aborted_confirmation_request
    {
      get { return _game_aborted_confirmation_request; }
      set { _game_aborted_confirmation_request = value; }
    }
    /// <summary>
    /// Field 513 (key 4106) is declared after 531.
    /// </summary>
    private GameForfeitRequest _game_forfeit_request;
    [global::ProtoBuf.ProtoMember(513, IsRequired = false, Name=@"game_forfeit_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameForfeitRequest game_forfeit_request
    {
      get { return _game_forfeit_request; }
      set { _game_forfeit_request = value; }
    }
    /// <summary>
    /// Field 514 (key 4114). Setting it with 513 in the same envelope writes both.
    /// </summary>
    private GameForfeitedRequest _game_forfeited_request;
    [global::ProtoBuf.ProtoMember(514, IsRequired = false, Name=@"game_forfeited_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameForfeitedRequest game_forfeited_request
    {
      get { return _game_forfeited_request; }
      set { _game_forfeited_request = value; }
    }
    /// <summary>
    /// Field 510 (key 4082). A slot left null costs nothing on the wire.
    /// </summary>
    private WaitingMessagesRequest _waiting_messages_request;
    [global::ProtoBuf.ProtoMember(510, IsRequired = false, Name=@"waiting_messages_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public WaitingMessagesRequest waiting_messages_request
    {
      get { return _waiting_messages_request; }
      set { _waiting_messages_request = value; }
    }
    /// <summary>
    /// whats_new_pussycat_request is the member name used both in C# and in the contract Name. The
    /// wire identifies it only as field 511, with key 4090.
    /// </summary>
    private WhatsNewPussycatRequest _whats_new_pussycat_request;
    [global::ProtoBuf.ProtoMember(511, IsRequired = false, Name=@"whats_new_pussycat_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public WhatsNewPussycatRequest whats_new_pussycat_request
    {
      get { return _whats_new_pussycat_request; }
      set { _whats_new_pussycat_request = value; }
    }
    /// <summary>
    /// Field 512 (key 4098). The nested type's own contract decides how its fields are laid out
    /// inside the length prefix.
    /// </summary>
    private GameStatusReportRequest _game_status_report_request;
    [global::ProtoBuf.ProtoMember(512, IsRequired = false, Name=@"game_status_report_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameStatusReportRequest game_status_report_request
    {
      get { return _game_status_report_request; }
      set { _game_status_report_request = value; }
    }
    /// <summary>
    /// Field 515 starts a run of slots numbered 515 to 520, whose keys rise by 8 per number, from
    /// 4122 to 4162.
    /// </summary>
    private AsyncBuddyListRequest _async_buddy_list_request;
    [global::ProtoBuf.ProtoMember(515, IsRequired = false, Name=@"async_buddy_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddyListRequest async_buddy_list_request
    {
      get { return _async_buddy_list_request; }
      set { _async_buddy_list_request = value; }
    }
    /// <summary>
    /// Field 516 (key 4130). Assignment stores the caller's object by reference.
    /// </summary>
    private AsyncBuddyListContentRequest _async_buddy_list_content_request;
    [global::ProtoBuf.ProtoMember(516, IsRequired = false, Name=@"async_buddy_list_content_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddyListContentRequest async_buddy_list_content_request
    {
      get { return _async_buddy_list_content_request; }
      set { _async_buddy_list_content_request = value; }
    }
    /// <summary>
    /// Field 517 (key 4138). Nothing in the envelope tracks whether this object was sent before, so
    /// each serialization writes it again in full.
    /// </summary>
    private AsyncBuddyPresencePartialUpdateRequest _async_buddy_presence_partial_update_request;
    [global::ProtoBuf.ProtoMember(517, IsRequired = false, Name=@"async_buddy_presence_partial_update_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddyPresencePartialUpdateRequest async_buddy_presence_partial_update_request
    {
      get { return _async_buddy_presence_partial_update_request; }
      set { _async_buddy_presence_partial_update_request = value; }
    }
    /// <summary>
    /// Field 518 (key 4146). Presence of the slot, not any value inside it, is what a receiver can
    /// detect here.
    /// </summary>
    private AsyncBuddyManagementRequest _async_buddy_management_request;
    [global::ProtoBuf.ProtoMember(518, IsRequired = false, Name=@"async_buddy_management_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddyManagementRequest async_buddy_management_request
    {
      get { return _async_buddy_management_request; }
      set { _async_buddy_management_request = value; }
    }
    /// <summary>
    /// Field 519 (key 4154), the same embedded-message pattern as its neighbors.
    /// </summary>
    private AsyncBuddyAddedRequest _async_buddy_added_request;
    [global::ProtoBuf.ProtoMember(519, IsRequired = false, Name=@"async_buddy_added_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddyAddedRequest async_buddy_added_request
    {
      get { return _async_buddy_added_request; }
      set { _async_buddy_added_request = value; }
    }
    /// <summary>
    /// Field 520 (key 4162) closes the 515–520 run.
    /// </summary>
    private AsyncBuddyRemovedRequest _async_buddy_removed_request;
    [global::ProtoBuf.ProtoMember(520, IsRequired = false, Name=@"async_buddy_removed_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncBuddyRemovedRequest async_buddy_removed_request
    {
      get { return _async_buddy_removed_request; }
      set { _async_buddy_removed_request = value; }
    }
    /// <summary>
    /// Field 532 (key 4258) is declared after 520. The 527–534 numbers are spread between this
    /// group and the next.
    /// </summary>
    private SubscribePresenceServiceRequest _subscribe_presence_service_request;
    [global::ProtoBuf.ProtoMember(532, IsRequired = false, Name=@"subscribe_presence_service_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SubscribePresenceServiceRequest subscribe_presence_service_request
    {
      get { return _subscribe_presence_service_request; }
      set { _subscribe_presence_service_request = value; }
    }
    /// <summary>
    /// Field 533 (key 4266). Clearing the slot by setting it to null removes it from the next
    /// serialization.
    /// </summary>
    private UnsubscribePresenceServiceRequest _unsubscribe_presence_service_request;
    [global::ProtoBuf.ProtoMember(533, IsRequired = false, Name=@"unsubscribe_presence_service_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public UnsubscribePresenceServiceRequest unsubscribe_presence_service_request
    {
      get { return _unsubscribe_presence_service_request; }
      set { _unsubscribe_presence_service_request = value; }
    }
    /// <summary>
    /// Field 527 (key 4218) is declared after 533.
    /// </summary>
    private RegisterPresenceRequest _register_presence_request;
    [global::ProtoBuf.ProtoMember(527, IsRequired = false, Name=@"register_presence_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RegisterPresenceRequest register_presence_request
    {
      get { return _register_presence_request; }
      set { _register_presence_request = value; }
    }
    /// <summary>
    /// Field 528 (key 4226). An empty instance set here is still sent and still seen as present.
    /// </summary>
    private UnregisterPresenceRequest _unregister_presence_request;
    [global::ProtoBuf.ProtoMember(528, IsRequired = false, Name=@"unregister_presence_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public UnregisterPresenceRequest unregister_presence_request
    {
      get { return _unregister_presence_request; }
      set { _unregister_presence_request = value; }
    }
    /// <summary>
    /// Field 534 (key 4274). After deserialization this reference is owned by the receiving
    /// envelope, and nothing else holds it.
    /// </summary>
    private SwitchedToGameRequest _switched_to_game_request;
    [global::ProtoBuf.ProtoMember(534, IsRequired = false, Name=@"switched_to_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SwitchedToGameRequest switched_to_game_request
    {
      get { return _switched_to_game_request; }
      set { _switched_to_game_request = value; }
    }
    /// <summary>
    /// Field 600 begins the lobby block, numbered 600 to 614. Its key is 4802, sent as the bytes C2
    /// 25.
    /// </summary>
    private EnterLobbyRequest _enter_lobby_request;
    [global::ProtoBuf.ProtoMember(600, IsRequired = false, Name=@"enter_lobby_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public EnterLobbyRequest enter_lobby_request
    {
      get { return _enter_lobby_request; }
      set { _enter_lobby_request = value; }
    }
    /// <summary>
    /// Field 601 (key 4810). Each number in 600–614 is used exactly once in this class.
    /// </summary>
    private LobbyEnteredRequest _lobby_entered_request;
    [global::ProtoBuf.ProtoMember(601, IsRequired = false, Name=@"lobby_entered_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyEnteredRequest lobby_entered_request
    {
      get { return _lobby_entered_request; }
      set { _lobby_entered_request = value; }
    }
    /// <summary>
    /// Field 602 (key 4818). A receiver sees null here unless 602 was in the input.
    /// </summary>
    private ExitLobbyRequest _exit_lobby_request;
    [global::ProtoBuf.ProtoMember(602, IsRequired = false, Name=@"exit_lobby_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ExitLobbyRequest exit_lobby_request
    {
      get { return _exit_lobby_request; }
      set { _exit_lobby_request = value; }
    }
    /// <summary>
    /// Field 603 (key 4826). Duplicates of 603 in one input merge into one object.
    /// </summary>
    private LobbyExitedRequest _lobby_exited_request;
    [global::ProtoBuf.ProtoMember(603, IsRequired = false, Name=@"lobby_exited_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyExitedRequest lobby_exited_request
    {
      get { return _lobby_exited_request; }
      set { _lobby_exited_request = value; }
    }
    /// <summary>
    /// Field 604 (key 4834). A large nested body only lengthens its varint length prefix; the key
    /// stays two bytes.
    /// </summary>
    private LobbyPlayerListRequest _lobby_player_list_request;
    [global::ProtoBuf.ProtoMember(604, IsRequired = false, Name=@"lobby_player_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyPlayerListRequest lobby_player_list_request
    {
      get { return _lobby_player_list_request; }
      set { _lobby_player_list_request = value; }
    }
    /// <summary>
    /// Field 605 (key 4842). Like all slots, it coexists with any other set slot.
    /// </summary>
    private AskPlayerInfoRequest _ask_player_info_request;
    [global::ProtoBuf.ProtoMember(605, IsRequired = false, Name=@"ask_player_info_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AskPlayerInfoRequest ask_player_info_request
    {
      get { return _ask_player_info_request; }
      set { _ask_player_info_request = value; }
    }
    /// <summary>
    /// Field 606 (key 4850). The getter returns the stored reference with no copy.
    /// </summary>
    private LobbyPlayerInfoRequest _lobby_player_info_request;
    [global::ProtoBuf.ProtoMember(606, IsRequired = false, Name=@"lobby_player_info_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyPlayerInfoRequest lobby_player_info_request
    {
      get { return _lobby_player_info_request; }
      set { _lobby_player_info_request = value; }
    }
    /// <summary>
    /// Field 607 (key 4858). Unset means null, and null writes nothing.
    /// </summary>
    private LobbyCreateGameRequest _lobby_create_game_request;
    [global::ProtoBuf.ProtoMember(607, IsRequired = false, Name=@"lobby_create_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyCreateGameRequest lobby_create_game_request
    {
      get { return _lobby_create_game_request; }
      set { _lobby_create_game_request = value; }
    }
    /// <summary>
    /// Field 608 (key 4866). This class does not check or enforce any order in which these lobby
    /// slots are sent.
    /// </summary>
    private LobbyGameCreatedRequest _lobby_game_created_request;
    [global::ProtoBuf.ProtoMember(608, IsRequired = false, Name=@"lobby_game_created_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyGameCreatedRequest lobby_game_created_request
    {
      get { return _lobby_game_created_request; }
      set { _lobby_game_created_request = value; }
    }
    /// <summary>
    /// Field 609 (key 4874). The nested type controls its own content; the envelope supplies only
    /// the key and length.
    /// </summary>
    private LobbyGameListRequest _lobby_game_list_request;
    [global::ProtoBuf.ProtoMember(609, IsRequired = false, Name=@"lobby_game_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyGameListRequest lobby_game_list_request
    {
      get { return _lobby_game_list_request; }
      set { _lobby_game_list_request = value; }
    }
    /// <summary>
    /// Field 610 (key 4882). Reading never creates this object, so a null check is enough to test
    /// for it.
    /// </summary>
    private LobbyJoinGameRequest _lobby_join_game_request;
    [global::ProtoBuf.ProtoMember(610, IsRequired = false, Name=@"lobby_join_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyJoinGameRequest lobby_join_game_request
    {
      get { return _lobby_join_game_request; }
      set { _lobby_join_game_request = value; }
    }
    /// <summary>
    /// Field 611 (key 4890). Two envelopes with this slot set are unrelated objects after
    /// deserialization.
    /// </summary>
    private LobbyNewPlayerRequest _lobby_new_player_request;
    [global::ProtoBuf.ProtoMember(611, IsRequired = false, Name=@"lobby_new_player_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyNewPlayerRequest lobby_new_player_request
    {
      get { return _lobby_new_player_request; }
      set { _lobby_new_player_request = value; }
    }
    /// <summary>
    /// Field 612 (key 4898). A receiver that checks this slot after others only finds it if its
    /// dispatch reaches this test.
    /// </summary>
    private LobbyJoinDeniedRequest _lobby_join_denied_request;
    [global::ProtoBuf.ProtoMember(612, IsRequired = false, Name=@"lobby_join_denied_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyJoinDeniedRequest lobby_join_denied_request
    {
      get { return _lobby_join_denied_request; }
      set { _lobby_join_denied_request = value; }
    }
    /// <summary>
    /// Field 613 (key 4906). Assigning null clears it for the next write.
    /// </summary>
    private LobbyLeaveGameRequest _lobby_leave_game_request;
    [global::ProtoBuf.ProtoMember(613, IsRequired = false, Name=@"lobby_leave_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyLeaveGameRequest lobby_leave_game_request
    {
      get { return _lobby_leave_game_request; }
      set { _lobby_leave_game_request = value; }
    }
    /// <summary>
    /// Field 614 (key 4914) closes the lobby block.
    /// </summary>
    private LobbyPlayerLeftGameRequest _lobby_player_left_game_request;
    [global::ProtoBuf.ProtoMember(614, IsRequired = false, Name=@"lobby_player_left_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyPlayerLeftGameRequest lobby_player_left_game_request
    {
      get { return _lobby_player_left_game_request; }
      set { _lobby_player_left_game_request = value; }
    }
    /// <summary>
    /// Field 537 (key 4298) returns to the 500 block after the lobby slots. Numbers 537 to 547
    /// continue from here down.
    /// </summary>
    private PlayerReplacedRequest _player_replaced_request;
    [global::ProtoBuf.ProtoMember(537, IsRequired = false, Name=@"player_replaced_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerReplacedRequest player_replaced_request
    {
      get { return _player_replaced_request; }
      set { _player_replaced_request = value; }
    }
    /// <summary>
    /// Field 538 (key 4306). An empty instance is enough to mark this slot present.
    /// </summary>
    private LeaveSyncGameRequest _leave_sync_game_request;
    [global::ProtoBuf.ProtoMember(538, IsRequired = false, Name=@"leave_sync_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LeaveSyncGameRequest leave_sync_game_request
    {
      get { return _leave_sync_game_request; }
      set { _leave_sync_game_request = value; }
    }
    /// <summary>
    /// Field 539 (key 4314). Setting it alongside 538 writes both.
    /// </summary>
    private ResumeSyncGameRequest _resume_sync_game_request;
    [global::ProtoBuf.ProtoMember(539, IsRequired = false, Name=@"resume_sync_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ResumeSyncGameRequest resume_sync_game_request
    {
      get { return _resume_sync_game_request; }
      set { _resume_sync_game_request = value; }
    }
    /// <summary>
    /// Field 540 (key 4322). The setter does no validation, so a partly filled object is sent as
    /// is.
    /// </summary>
    private AnswerInvitationRequest _answer_invitation_request;
    [global::ProtoBuf.ProtoMember(540, IsRequired = false, Name=@"answer_invitation_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AnswerInvitationRequest answer_invitation_request
    {
      get { return _answer_invitation_request; }
      set { _answer_invitation_request = value; }
    }
    /// <summary>
    /// Field 541 (key 4330). Null on read means 541 was absent from the input.
    /// </summary>
    private InvitationAnsweredRequest _invitation_answered_request;
    [global::ProtoBuf.ProtoMember(541, IsRequired = false, Name=@"invitation_answered_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InvitationAnsweredRequest invitation_answered_request
    {
      get { return _invitation_answered_request; }
      set { _invitation_answered_request = value; }
    }
    /// <summary>
    /// Field 542 begins the slots numbered 542 to 547. Their keys run from 4338 to 4378 in steps of
    /// 8.
    /// </summary>
    private PauseClockRequest _pause_clock_request;
    [global::ProtoBuf.ProtoMember(542, IsRequired = false, Name=@"pause_clock_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PauseClockRequest pause_clock_request
    {
      get { return _pause_clock_request; }
      set { _pause_clock_request = value; }
    }
    /// <summary>
    /// Field 543 (key 4346). Nothing in this class links it to 542; each is read and written on its
    /// own.
    /// </summary>
    private ClockPausedRequest _clock_paused_request;
    [global::ProtoBuf.ProtoMember(543, IsRequired = false, Name=@"clock_paused_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClockPausedRequest clock_paused_request
    {
      get { return _clock_paused_request; }
      set { _clock_paused_request = value; }
    }
    /// <summary>
    /// Field 544 (key 4354), the same embedded-message encoding as its neighbors.
    /// </summary>
    private ResumeClockRequest _resume_clock_request;
    [global::ProtoBuf.ProtoMember(544, IsRequired = false, Name=@"resume_clock_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ResumeClockRequest resume_clock_request
    {
      get { return _resume_clock_request; }
      set { _resume_clock_request = value; }
    }
    /// <summary>
    /// Field 545 (key 4362). Duplicates in one input merge into a single object.
    /// </summary>
    private ClockResumedRequest _clock_resumed_request;
    [global::ProtoBuf.ProtoMember(545, IsRequired = false, Name=@"clock_resumed_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClockResumedRequest clock_resumed_request
    {
      get { return _clock_resumed_request; }
      set { _clock_resumed_request = value; }
    }
    /// <summary>
    /// Field 546 (key 4370). Any field of the nested type that is left at its default is governed
    /// by that type's own contract, not this one.
    /// </summary>
    private GetClocksRequest _get_clocks_request;
    [global::ProtoBuf.ProtoMember(546, IsRequired = false, Name=@"get_clocks_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GetClocksRequest get_clocks_request
    {
      get { return _get_clocks_request; }
      set { _get_clocks_request = value; }
    }
    /// <summary>
    /// Field 547 (key 4378) ends the run that began at 522.
    /// </summary>
    private ClocksStatusRequest _clocks_status_request;
    [global::ProtoBuf.ProtoMember(547, IsRequired = false, Name=@"clocks_status_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClocksStatusRequest clocks_status_request
    {
      get { return _clocks_status_request; }
      set { _clocks_status_request = value; }
    }
    /// <summary>
    /// Field 560 begins a block numbered 560 to 567. Its key is 4482, sent as the bytes 82 23.
    /// </summary>
    private AsyncIgnoreListRequest _async_ignore_list_request;
    [global::ProtoBuf.ProtoMember(560, IsRequired = false, Name=@"async_ignore_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncIgnoreListRequest async_ignore_list_request
    {
      get { return _async_ignore_list_request; }
      set { _async_ignore_list_request = value; }
    }
    /// <summary>
    /// Field 561 (key 4490). A null slot adds no bytes.
    /// </summary>
    private AsyncIgnoreListContentRequest _async_ignore_list_content_request;
    [global::ProtoBuf.ProtoMember(561, IsRequired = false, Name=@"async_ignore_list_content_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncIgnoreListContentRequest async_ignore_list_content_request
    {
      get { return _async_ignore_list_content_request; }
      set { _async_ignore_list_content_request = value; }
    }
    /// <summary>
    /// Field 562 (key 4498). Setting it with other slots writes every set slot.
    /// </summary>
    private AsyncIgnoreManagementRequest _async_ignore_management_request;
    [global::ProtoBuf.ProtoMember(562, IsRequired = false, Name=@"async_ignore_management_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncIgnoreManagementRequest async_ignore_management_request
    {
      get { return _async_ignore_management_request; }
      set { _async_ignore_management_request = value; }
    }
    /// <summary>
    /// Field 563 (key 4506). Presence alone is what a receiver can test here.
    /// </summary>
    private AsyncIgnoreAddedRequest _async_ignore_added_request;
    [global::ProtoBuf.ProtoMember(563, IsRequired = false, Name=@"async_ignore_added_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncIgnoreAddedRequest async_ignore_added_request
    {
      get { return _async_ignore_added_request; }
      set { _async_ignore_added_request = value; }
    }
    /// <summary>
    /// Field 564 (key 4514). The nested object is kept by reference after assignment.
    /// </summary>
    private AsyncIgnoreRemovedRequest _async_ignore_removed_request;
    [global::ProtoBuf.ProtoMember(564, IsRequired = false, Name=@"async_ignore_removed_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AsyncIgnoreRemovedRequest async_ignore_removed_request
    {
      get { return _async_ignore_removed_request; }
      set { _async_ignore_removed_request = value; }
    }
    /// <summary>
    /// The member name user_update_data_required_request orders its words differently from its
    /// type, UserDataUpdateRequiredRequest. Code and schemas refer to it by the member name, so
    /// renaming it would break callers, though it would not change the encoded bytes, which depend
    /// only on field 565.
    /// </summary>
    private UserDataUpdateRequiredRequest _user_update_data_required_request;
    [global::ProtoBuf.ProtoMember(565, IsRequired = false, Name=@"user_update_data_required_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public UserDataUpdateRequiredRequest user_update_data_required_request
    {
      get { return _user_update_data_required_request; }
      set { _user_update_data_required_request = value; }
    }
    /// <summary>
    /// Field 566 (key 4530). Null means absent, both when writing and after reading.
    /// </summary>
    private UpdateUserDataRequest _update_user_data_request;
    [global::ProtoBuf.ProtoMember(566, IsRequired = false, Name=@"update_user_data_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public UpdateUserDataRequest update_user_data_request
    {
      get { return _update_user_data_request; }
      set { _update_user_data_request = value; }
    }
    /// <summary>
    /// Field 567 (key 4538) closes the 560 block.
    /// </summary>
    private UserDataUpdatedRequest _user_data_updated_request;
    [global::ProtoBuf.ProtoMember(567, IsRequired = false, Name=@"user_data_updated_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public UserDataUpdatedRequest user_data_updated_request
    {
      get { return _user_data_updated_request; }
      set { _user_data_updated_request = value; }
    }
    /// <summary>
    /// Field 620 (key 4962) starts a group numbered 620 to 622, separate from the lobby numbers
    /// 600–614.
    /// </summary>
    private SubscribeToObservableGameListRequest _subscribe_to_observable_game_list_request;
    [global::ProtoBuf.ProtoMember(620, IsRequired = false, Name=@"subscribe_to_observable_game_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SubscribeToObservableGameListRequest subscribe_to_observable_game_list_request
    {
      get { return _subscribe_to_observable_game_list_request; }
      set { _subscribe_to_observable_game_list_request = value; }
    }
    /// <summary>
    /// Field 621 (key 4970). It is independent of 620; both are written if both are set.
    /// </summary>
    private SubscribedToObservableGameListRequest _subscribed_to_observable_game_list_request;
    [global::ProtoBuf.ProtoMember(621, IsRequired = false, Name=@"subscribed_to_observable_game_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SubscribedToObservableGameListRequest subscribed_to_observable_game_list_request
    {
      get { return _subscribed_to_observable_game_list_request; }
      set { _subscribed_to_observable_game_list_request = value; }
    }
    /// <summary>
    /// Field 622 (key 4978). A reader that does not map 622 skips it by its length prefix.
    /// </summary>
    private ObservableGameListRequest _observable_game_list_request;
    [global::ProtoBuf.ProtoMember(622, IsRequired = false, Name=@"observable_game_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ObservableGameListRequest observable_game_list_request
    {
      get { return _observable_game_list_request; }
      set { _observable_game_list_request = value; }
    }
    /// <summary>
    /// Field 650 (key 5202) starts the group numbered 650 to 652.
    /// </summary>
    private StartObserveGameRequest _start_observe_game_request;
    [global::ProtoBuf.ProtoMember(650, IsRequired = false, Name=@"start_observe_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public StartObserveGameRequest start_observe_game_request
    {
      get { return _start_observe_game_request; }
      set { _start_observe_game_request = value; }
    }
    /// <summary>
    /// Field 651 (key 5210). Unset means null and costs nothing.
    /// </summary>
    private StopObserveGameRequest _stop_observe_game_request;
    [global::ProtoBuf.ProtoMember(651, IsRequired = false, Name=@"stop_observe_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public StopObserveGameRequest stop_observe_game_request
    {
      get { return _stop_observe_game_request; }
      set { _stop_observe_game_request = value; }
    }
    /// <summary>
    /// Field 652 (key 5218). Duplicates in one input merge into one object.
    /// </summary>
    private GameObservedRequest _game_observed_request;
    [global::ProtoBuf.ProtoMember(652, IsRequired = false, Name=@"game_observed_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GameObservedRequest game_observed_request
    {
      get { return _game_observed_request; }
      set { _game_observed_request = value; }
    }
    /// <summary>
    /// The slots numbered 100 to 111 are declared here, after the 600s. Field 101's key is 810,
    /// sent as the bytes AA 06, and is still two bytes, because every field number above 15 needs a
    /// two-byte key.
    /// </summary>
    private TableRequest _table_request;
    [global::ProtoBuf.ProtoMember(101, IsRequired = false, Name=@"table_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public TableRequest table_request
    {
      get { return _table_request; }
      set { _table_request = value; }
    }
    /// <summary>
    /// Field 105 (key 842). These low numbers gain nothing in key size over the 400s and 600s,
    /// since all of them fall between 16 and 2047.
    /// </summary>
    private ChatRequest _chat_request;
    [global::ProtoBuf.ProtoMember(105, IsRequired = false, Name=@"chat_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ChatRequest chat_request
    {
      get { return _chat_request; }
      set { _chat_request = value; }
    }
    /// <summary>
    /// Field 100 (key 802) is declared after 105. Its identity comes from the number, not from the
    /// source position.
    /// </summary>
    private AuthRequest _auth_request;
    [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"auth_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AuthRequest auth_request
    {
      get { return _auth_request; }
      set { _auth_request = value; }
    }
    /// <summary>
    /// Field 103 (key 826). This slot and field 401 are separate fields, and setting one never sets
    /// or clears the other.
    /// </summary>
    private DisconnectRequest _disconnect_request;
    [global::ProtoBuf.ProtoMember(103, IsRequired = false, Name=@"disconnect_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DisconnectRequest disconnect_request
    {
      get { return _disconnect_request; }
      set { _disconnect_request = value; }
    }
    /// <summary>
    /// Field 104 (key 834). A large nested list only lengthens this slot's length prefix.
    /// </summary>
    private TableListRequest _table_list_request;
    [global::ProtoBuf.ProtoMember(104, IsRequired = false, Name=@"table_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public TableListRequest table_list_request
    {
      get { return _table_list_request; }
      set { _table_list_request = value; }
    }
    /// <summary>
    /// Field 106 (key 850). Null on read means the field was absent.
    /// </summary>
    private LurkRequest _lurk_request;
    [global::ProtoBuf.ProtoMember(106, IsRequired = false, Name=@"lurk_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LurkRequest lurk_request
    {
      get { return _lurk_request; }
      set { _lurk_request = value; }
    }
    /// <summary>
    /// Field 107 (key 858). The setter stores the reference without copying it.
    /// </summary>
    private PlayerInfoRequest _player_info_request;
    [global::ProtoBuf.ProtoMember(107, IsRequired = false, Name=@"player_info_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerInfoRequest player_info_request
    {
      get { return _player_info_request; }
      set { _player_info_request = value; }
    }
    /// <summary>
    /// Field 108 (key 866). Presence, not content, is what the envelope conveys.
    /// </summary>
    private FindInfoRequest _find_info_request;
    [global::ProtoBuf.ProtoMember(108, IsRequired = false, Name=@"find_info_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public FindInfoRequest find_info_request
    {
      get { return _find_info_request; }
      set { _find_info_request = value; }
    }
    /// <summary>
    /// Field 109 (key 874). An empty instance is still sent as a key and a zero length.
    /// </summary>
    private StartGameRequest _start_game_request;
    [global::ProtoBuf.ProtoMember(109, IsRequired = false, Name=@"start_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public StartGameRequest start_game_request
    {
      get { return _start_game_request; }
      set { _start_game_request = value; }
    }
    /// <summary>
    /// Field 110 (key 882). The envelope treats the nested bytes as an opaque length-delimited
    /// block, whatever their content.
    /// </summary>
    private CompressedTableListRequest _compressed_table_list_request;
    [global::ProtoBuf.ProtoMember(110, IsRequired = false, Name=@"compressed_table_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CompressedTableListRequest compressed_table_list_request
    {
      get { return _compressed_table_list_request; }
      set { _compressed_table_list_request = value; }
    }
    /// <summary>
    /// Field 111 (key 890). This slot and field 515 are separate fields that never affect each
    /// other.
    /// </summary>
    private BuddyListRequest _buddy_list_request;
    [global::ProtoBuf.ProtoMember(111, IsRequired = false, Name=@"buddy_list_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public BuddyListRequest buddy_list_request
    {
      get { return _buddy_list_request; }
      set { _buddy_list_request = value; }
    }
    /// <summary>
    /// Field 200 (key 1602) starts the 200 block, which runs from 200 to 220.
    /// </summary>
    private YourTurnRequest _your_turn_request;
    [global::ProtoBuf.ProtoMember(200, IsRequired = false, Name=@"your_turn_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public YourTurnRequest your_turn_request
    {
      get { return _your_turn_request; }
      set { _your_turn_request = value; }
    }
    /// <summary>
    /// Field 201 (key 1610). A zero-field object set here still marks the slot present for the
    /// receiver.
    /// </summary>
    private OKRequest _ok_request;
    [global::ProtoBuf.ProtoMember(201, IsRequired = false, Name=@"ok_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public OKRequest ok_request
    {
      get { return _ok_request; }
      set { _ok_request = value; }
    }
    /// <summary>
    /// Field 202 (key 1618). It can coexist with any other set slot.
    /// </summary>
    private EndMatchRequest _end_match_request;
    [global::ProtoBuf.ProtoMember(202, IsRequired = false, Name=@"end_match_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public EndMatchRequest end_match_request
    {
      get { return _end_match_request; }
      set { _end_match_request = value; }
    }
    /// <summary>
    /// Field 203 (key 1626). Duplicates in one input merge into one object.
    /// </summary>
    private NewPlayerRequest _new_player_request;
    [global::ProtoBuf.ProtoMember(203, IsRequired = false, Name=@"new_player_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public NewPlayerRequest new_player_request
    {
      get { return _new_player_request; }
      set { _new_player_request = value; }
    }
    /// <summary>
    /// Field 205 (key 1642) is the next number used after 203 in this block.
    /// </summary>
    private LeaveGameRequest _leave_game_request;
    [global::ProtoBuf.ProtoMember(205, IsRequired = false, Name=@"leave_game_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LeaveGameRequest leave_game_request
    {
      get { return _leave_game_request; }
      set { _leave_game_request = value; }
    }
    /// <summary>
    /// Field 206 (key 1650). Null adds nothing to the encoded size.
    /// </summary>
    private ChangeVisibilityRequest _change_visibility_request;
    [global::ProtoBuf.ProtoMember(206, IsRequired = false, Name=@"change_visibility_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ChangeVisibilityRequest change_visibility_request
    {
      get { return _change_visibility_request; }
      set { _change_visibility_request = value; }
    }
    /// <summary>
    /// Field 207 (key 1658). Assigning null clears it for the next serialization.
    /// </summary>
    private InitiateInvitationRequest _initiate_invitation_request;
    [global::ProtoBuf.ProtoMember(207, IsRequired = false, Name=@"initiate_invitation_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InitiateInvitationRequest initiate_invitation_request
    {
      get { return _initiate_invitation_request; }
      set { _initiate_invitation_request = value; }
    }
    /// <summary>
    /// Field 208 (key 1666). The getter hands back the stored object, not a copy.
    /// </summary>
    private InvitationRequest _invitation_request;
    [global::ProtoBuf.ProtoMember(208, IsRequired = false, Name=@"invitation_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InvitationRequest invitation_request
    {
      get { return _invitation_request; }
      set { _invitation_request = value; }
    }
    /// <summary>
    /// Field 209 (key 1674). This class does not link this slot to any other slot.
    /// </summary>
    private InvitationCancelledRequest _invitation_cancelled_request;
    [global::ProtoBuf.ProtoMember(209, IsRequired = false, Name=@"invitation_cancelled_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InvitationCancelledRequest invitation_cancelled_request
    {
      get { return _invitation_cancelled_request; }
      set { _invitation_cancelled_request = value; }
    }
    /// <summary>
    /// Field 210 (key 1682). Presence is detected by a null check alone.
    /// </summary>
    private InvitationDeniedRequest _invitation_denied_request;
    [global::ProtoBuf.ProtoMember(210, IsRequired = false, Name=@"invitation_denied_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InvitationDeniedRequest invitation_denied_request
    {
      get { return _invitation_denied_request; }
      set { _invitation_denied_request = value; }
    }
    /// <summary>
    /// Field 211 (key 1690). Setting it with 210 writes both.
    /// </summary>
    private InvitationAcceptedRequest _invitation_accepted_request;
    [global::ProtoBuf.ProtoMember(211, IsRequired = false, Name=@"invitation_accepted_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InvitationAcceptedRequest invitation_accepted_request
    {
      get { return _invitation_accepted_request; }
      set { _invitation_accepted_request = value; }
    }
    /// <summary>
    /// Field 212 (key 1698). A reader that does not map 212 skips it using the length prefix.
    /// </summary>
    private RematchAcceptRequest _rematch_accept_request;
    [global::ProtoBuf.ProtoMember(212, IsRequired = false, Name=@"rematch_accept_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RematchAcceptRequest rematch_accept_request
    {
      get { return _rematch_accept_request; }
      set { _rematch_accept_request = value; }
    }
    /// <summary>
    /// Field 213 (key 1706). Null on read means 213 was absent.
    /// </summary>
    private RematchAcceptedRequest _rematch_accepted_request;
    [global::ProtoBuf.ProtoMember(213, IsRequired = false, Name=@"rematch_accepted_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RematchAcceptedRequest rematch_accepted_request
    {
      get { return _rematch_accepted_request; }
      set { _rematch_accepted_request = value; }
    }
    /// <summary>
    /// Field 214 (key 1714). The nested type's contract governs its own bytes.
    /// </summary>
    private RematchInvitationRequest _rematch_invitation_request;
    [global::ProtoBuf.ProtoMember(214, IsRequired = false, Name=@"rematch_invitation_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RematchInvitationRequest rematch_invitation_request
    {
      get { return _rematch_invitation_request; }
      set { _rematch_invitation_request = value; }
    }
    /// <summary>
    /// Field 215 (key 1722). The setter takes any object, including one with no fields set.
    /// </summary>
    private UserAgentRequest _user_agent_request;
    [global::ProtoBuf.ProtoMember(215, IsRequired = false, Name=@"user_agent_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public UserAgentRequest user_agent_request
    {
      get { return _user_agent_request; }
      set { _user_agent_request = value; }
    }
    /// <summary>
    /// Field 216 (key 1730). Duplicates in one input merge into one object.
    /// </summary>
    private LobbyContentRequest _lobby_content_request;
    [global::ProtoBuf.ProtoMember(216, IsRequired = false, Name=@"lobby_content_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LobbyContentRequest lobby_content_request
    {
      get { return _lobby_content_request; }
      set { _lobby_content_request = value; }
    }
    /// <summary>
    /// Field 217 (key 1738). This slot is independent of all its neighbors.
    /// </summary>
    private HotswapTableRequest _hotswap_table_request;
    [global::ProtoBuf.ProtoMember(217, IsRequired = false, Name=@"hotswap_table_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public HotswapTableRequest hotswap_table_request
    {
      get { return _hotswap_table_request; }
      set { _hotswap_table_request = value; }
    }
    /// <summary>
    /// Field 218 (key 1746). Unset means null and costs nothing.
    /// </summary>
    private KickRequest _kick_request;
    [global::ProtoBuf.ProtoMember(218, IsRequired = false, Name=@"kick_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public KickRequest kick_request
    {
      get { return _kick_request; }
      set { _kick_request = value; }
    }
    /// <summary>
    /// The member is spelled refrech_rights_request in C# and in its contract Name, while its type
    /// is RefreshRightsRequest. Callers must use the member spelling as it stands, and the wire
    /// sees only field 219, with key 1754.
    /// </summary>
    private RefreshRightsRequest _refrech_rights_request;
    [global::ProtoBuf.ProtoMember(219, IsRequired = false, Name=@"refrech_rights_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RefreshRightsRequest refrech_rights_request
    {
      get { return _refrech_rights_request; }
      set { _refrech_rights_request = value; }
    }
    /// <summary>
    /// Field 220 (key 1762) closes the 200 block.
    /// </summary>
    private PlayerInfoChangedRequest _player_info_changed_request;
    [global::ProtoBuf.ProtoMember(220, IsRequired = false, Name=@"player_info_changed_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerInfoChangedRequest player_info_changed_request
    {
      get { return _player_info_changed_request; }
      set { _player_info_changed_request = value; }
    }
    /// <summary>
    /// Field 777 is the highest number in the contract. Its key is (777 &lt;&lt; 3) | 2 = 6218,
    /// sent as the bytes CA 30. An envelope with request_number 300, id 0 and an empty ping object
    /// encodes as 08 AC 02 CA 30 00, six bytes in all: id is omitted because it equals its default,
    /// and the empty ping object adds only its key and a zero length.
    /// </summary>
    private PingRequest _ping_request;
    [global::ProtoBuf.ProtoMember(777, IsRequired = false, Name=@"ping_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PingRequest ping_request
    {
      get { return _ping_request; }
      set { _ping_request = value; }
    }
    /// <summary>
    /// Holds any field numbers read from the input that this class does not map, so they can be
    /// written back out unchanged. It stays null until something asks for it with createIfMissing
    /// set, so an envelope built in code and never deserialized carries no extra bytes.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// protobuf-net reaches the extension store only through this explicit interface member, asking
    /// it to create the store while reading unknown fields and not while writing. The helper
    /// initializes the field through the ref argument, so the first request that creates the store
    /// also stores it here for later calls.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
