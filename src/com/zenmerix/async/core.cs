/*
 * Wire enums for game status and for the error codes sent to players, each member's name and
 * number fixed by ProtoEnum attributes.
 */
using ProtoBuf;
namespace com.zenmerix.async
{
    /// <summary>
    /// Values start at 1 and are what goes on the wire, so renumbering or reusing one changes how
    /// existing peers read stored or sent statuses.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GameStatus")]
    public enum GameStatus
    {
        /// <summary>
        /// Member names and numbers mirror the Name and Value arguments, so each status has one
        /// number on both sides.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"IN_PROGRESS", Value = 1)]
        IN_PROGRESS = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"OVER", Value = 2)]
        OVER = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"NOT_STARTED", Value = 3)]
        NOT_STARTED = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"ABORTED", Value = 4)]
        ABORTED = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"OUTCOME", Value = 5)]
        OUTCOME = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"PLAYER_TIMEOUT", Value = 6)]
        PLAYER_TIMEOUT = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"ABORTING", Value = 7)]
        ABORTING = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"WAITING_INVITATION", Value = 8)]
        WAITING_INVITATION = 8,
        /// <summary>
        /// The highest value in use is 9, so a new status takes 10 or above to avoid clashing with
        /// existing values.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"FIRST_USER_DATA_ROUND", Value = 9)]
        FIRST_USER_DATA_ROUND = 9
    }

    /// <summary>
    /// Error codes also start at 1 and travel by number; the ProtoEnum Name gives the contract name
    /// for each member, matching the C# name here.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ErrorCode")]
    public enum ErrorCode
    {
        [global::ProtoBuf.ProtoEnum(Name = @"NOT_YOUR_TURN", Value = 1)]
        NOT_YOUR_TURN = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"UNKNOWN_PLAYER", Value = 2)]
        UNKNOWN_PLAYER = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"UNKNOWN_GAME", Value = 3)]
        UNKNOWN_GAME = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"MAINTENANCE_MODE", Value = 4)]
        MAINTENANCE_MODE = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"TOO_MANY_OFFERS", Value = 5)]
        TOO_MANY_OFFERS = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"UNKNOWN_DEVICE_TOKEN", Value = 6)]
        UNKNOWN_DEVICE_TOKEN = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"YOU_FORFEITED", Value = 7)]
        YOU_FORFEITED = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"YOU_RAN_OUT_OF_TIME", Value = 8)]
        YOU_RAN_OUT_OF_TIME = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"YOU_LEFT", Value = 9)]
        YOU_LEFT = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"PLAYER_ALREADY_IN_LOBBY", Value = 10)]
        PLAYER_ALREADY_IN_LOBBY = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"NOT_YOUR_INVITATION", Value = 11)]
        NOT_YOUR_INVITATION = 11,
        [global::ProtoBuf.ProtoEnum(Name = @"CURRENT_PLAYER_IS_BOT", Value = 12)]
        CURRENT_PLAYER_IS_BOT = 12,
        [global::ProtoBuf.ProtoEnum(Name = @"INVITATION_DENIED", Value = 13)]
        INVITATION_DENIED = 13,
        [global::ProtoBuf.ProtoEnum(Name = @"BAD_REQUEST", Value = 14)]
        BAD_REQUEST = 14,
        [global::ProtoBuf.ProtoEnum(Name = @"WRONG_STATE", Value = 15)]
        WRONG_STATE = 15,
        [global::ProtoBuf.ProtoEnum(Name = @"DUPLICATE_SESSION", Value = 16)]
        DUPLICATE_SESSION = 16,
        /// <summary>
        /// The highest error code is 17; a new one needs an unused number, since a reused number
        /// would be read as the old error by existing clients.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"PLAYER_NOT_IN_LOBBY", Value = 17)]
        PLAYER_NOT_IN_LOBBY = 17
    }

}
