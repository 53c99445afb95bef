/*
 * Turns a numeric type key and a protocol-buffer reader into a deserialized object by sending each
 * key to a strongly typed Read overload. Deserialize is the single entry point. It casts the
 * caller's current object to the type bound to the key, lets the chosen overload consume the
 * stream, and returns whatever that overload returns. Keys for enumerations first replace a null
 * object with the enum's default value, because an enum cannot be unboxed from null. Static
 * helpers below repeat that null handling for individual enums so they can be called without an
 * instance or a key. No state is touched here, so everything flows through the arguments.
 */
using System;

public sealed partial class SoldeLix : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Applies a protocol-buffer reader to a sub-entity
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source)
    {
        // Each key selects one cast and one Read overload, and C# picks that overload at compile
        // time from the cast's static type, so a key and the type on its line must stay paired. If
        // the caller's object is of some other type, the cast throws InvalidCastException before
        // any bytes are read. Where the target is a reference type, a null value casts to a typed
        // null and is handed on unchanged. Duplicate case labels do not compile, so every key here
        // is unique.
        switch(key)
        {
            // Keys 0 to 2 read the three seat kinds, while the shared seat interface has key 207
            // much further down, so key numbers do not follow the type hierarchy and cannot be
            // guessed from neighbouring types.
            case 0: return Read((RentaBex.WelviNor.Plugin.Domain.Players.DistantPlayerSeat)value, source);
            case 1: return Read((RentaBex.WelviNor.Plugin.Domain.Players.LocalPlayerSeat)value, source);
            case 2: return Read((RentaBex.WelviNor.Plugin.Domain.Players.RobotPlayerSeat)value, source);
            // Key 3 reads the game-side Message type, which is distinct from the async Message at
            // key 163 and the IMessage interface at key 208. The namespace in the cast, not the
            // short name, decides which type a key reads.
            case 3: return Read((RentaBex.WelviNor.Allalor.Domain.Message.Message)value, source);
            // Keys 4 to 10 each read one exact event type. The IEvent interface has its own key,
            // 210, and reading through it selects the interface overload instead of any of these.
            case 4: return Read((RentaBex.WelviNor.Allalor.Domain.GameState.Events.TakeBackMeepleEvent)value, source);
            case 5: return Read((RentaBex.WelviNor.Allalor.Domain.GameState.Events.PickedColorEvent)value, source);
            case 6: return Read((RentaBex.WelviNor.Allalor.Domain.GameState.Events.StartGameEvent)value, source);
            case 7: return Read((RentaBex.WelviNor.Allalor.Domain.GameState.Events.NextPlayerEvent)value, source);
            case 8: return Read((RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceTileEvent)value, source);
            case 9: return Read((RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceMeepleEvent)value, source);
            case 10: return Read((RentaBex.WelviNor.Allalor.Domain.GameState.Events.VersionEvent)value, source);
            // Keys 11 to 33 read top-level records, including the two interface types at keys 32
            // and 33. Casting to an interface accepts any implementing object, but the overload
            // called is the one declared for the interface, whatever the runtime type.
            case 11: return Read((com.zenmerix.Player)value, source);
            case 12: return Read((com.zenmerix.GameData)value, source);
            case 13: return Read((com.zenmerix.PlayerPreferences)value, source);
            case 14: return Read((com.zenmerix.Table)value, source);
            case 15: return Read((com.zenmerix.Client)value, source);
            case 16: return Read((com.zenmerix.Buddy)value, source);
            case 17: return Read((com.zenmerix.BuddyList)value, source);
            case 18: return Read((com.zenmerix.Avatar)value, source);
            case 19: return Read((com.zenmerix.Rank)value, source);
            case 20: return Read((com.zenmerix.PlayerRankingUpdate)value, source);
            case 21: return Read((com.zenmerix.RankingUpdate)value, source);
            case 22: return Read((com.zenmerix.FinalScore)value, source);
            case 23: return Read((com.zenmerix.GameRankingInfo)value, source);
            case 24: return Read((com.zenmerix.GameOutcome)value, source);
            case 25: return Read((com.zenmerix.PlayerAchievement)value, source);
            case 26: return Read((com.zenmerix.Achievement)value, source);
            case 27: return Read((com.zenmerix.PlayerAchievementUpdate)value, source);
            case 28: return Read((com.zenmerix.AchievementUpdate)value, source);
            case 29: return Read((com.zenmerix.AccessRights)value, source);
            case 30: return Read((com.zenmerix.Invitation)value, source);
            case 31: return Read((com.zenmerix.RematchData)value, source);
            case 32: return Read((com.zenmerix.IGameDetails)value, source);
            case 33: return Read((com.zenmerix.IPlayer)value, source);
            // Keys 34 to 51 read types from the push namespace: device records, notifications,
            // registration and unregistration messages, and token messages. They follow the same
            // cast-and-delegate form as the rest of the switch.
            case 34: return Read((com.zenmerix.game.push.Devices)value, source);
            case 35: return Read((com.zenmerix.game.push.Device)value, source);
            case 36: return Read((com.zenmerix.game.push.DeviceType)value, source);
            case 37: return Read((com.zenmerix.game.push.Notification)value, source);
            case 38: return Read((com.zenmerix.game.push.PushToDevice)value, source);
            case 39: return Read((com.zenmerix.game.push.Error)value, source);
            case 40: return Read((com.zenmerix.game.push.RegisterPushObject)value, source);
            case 41: return Read((com.zenmerix.game.push.PushObjectRegistration)value, source);
            case 42: return Read((com.zenmerix.game.push.UnregisterPushObject)value, source);
            case 43: return Read((com.zenmerix.game.push.PushObjectUnregistered)value, source);
            case 44: return Read((com.zenmerix.game.push.EnablePushNotification)value, source);
            case 45: return Read((com.zenmerix.game.push.PushRegistration)value, source);
            case 46: return Read((com.zenmerix.game.push.PushContext)value, source);
            case 47: return Read((com.zenmerix.game.push.SteamPushRegistration)value, source);
            case 48: return Read((com.zenmerix.game.push.SteamPushContext)value, source);
            case 49: return Read((com.zenmerix.game.push.TokenMessage)value, source);
            case 50: return Read((com.zenmerix.game.push.InvalidTokenMessage)value, source);
            case 51: return Read((com.zenmerix.game.push.TokenChangedMessage)value, source);
            // Keys 52 to 206 read types from the async namespace. Most are request or response
            // messages, mixed with payload records such as sessions, buddies and clocks. Every
            // case has the same shape, so adding a type means adding one more case with an unused
            // key.
            case 52: return Read((com.zenmerix.async.Session)value, source);
            case 53: return Read((com.zenmerix.async.AutomatchGameData)value, source);
            case 54: return Read((com.zenmerix.async.StatusReport)value, source);
            case 55: return Read((com.zenmerix.async.NotificationData)value, source);
            case 56: return Read((com.zenmerix.async.AsyncBuddy)value, source);
            case 57: return Read((com.zenmerix.async.AsyncBuddyList)value, source);
            case 58: return Read((com.zenmerix.async.AsyncIgnore)value, source);
            case 59: return Read((com.zenmerix.async.AsyncIgnoreList)value, source);
            case 60: return Read((com.zenmerix.async.KarmaUpdate)value, source);
            case 61: return Read((com.zenmerix.async.Packet)value, source);
            case 62: return Read((com.zenmerix.async.AsyncAuthRequest)value, source);
            case 63: return Read((com.zenmerix.async.AsyncUnlinkDeviceRequest)value, source);
            case 64: return Read((com.zenmerix.async.AsyncDeviceUnlinkedRequest)value, source);
            case 65: return Read((com.zenmerix.async.AsyncConnectedRequest)value, source);
            case 66: return Read((com.zenmerix.async.AsyncConnectionErrorRequest)value, source);
            case 67: return Read((com.zenmerix.async.AsyncDisconnectRequest)value, source);
            case 68: return Read((com.zenmerix.async.EngageGameRequest)value, source);
            case 69: return Read((com.zenmerix.async.GameEngagedRequest)value, source);
            case 70: return Read((com.zenmerix.async.DisengageGameRequest)value, source);
            case 71: return Read((com.zenmerix.async.GameDisengagedRequest)value, source);
            case 72: return Read((com.zenmerix.async.GameCreatedRequest)value, source);
            case 73: return Read((com.zenmerix.async.EngageGameWithFriendsRequest)value, source);
            case 74: return Read((com.zenmerix.async.PlayerJoinedRequest)value, source);
            case 75: return Read((com.zenmerix.async.AskServerStatisticsRequest)value, source);
            case 76: return Read((com.zenmerix.async.ServerStatisticsRequest)value, source);
            case 77: return Read((com.zenmerix.async.EstimateGameEngagementDurationRequest)value, source);
            case 78: return Read((com.zenmerix.async.GameEngagementDurationEstimationRequest)value, source);
            case 79: return Read((com.zenmerix.async.ActionRequiredRequest)value, source);
            case 80: return Read((com.zenmerix.async.CommitActionRequest)value, source);
            case 81: return Read((com.zenmerix.async.ActionCommitedRequest)value, source);
            case 82: return Read((com.zenmerix.async.MulticastDataRequest)value, source);
            case 83: return Read((com.zenmerix.async.ClientDataRequest)value, source);
            case 84: return Read((com.zenmerix.async.MulticastChatRequest)value, source);
            case 85: return Read((com.zenmerix.async.ClientChatRequest)value, source);
            case 86: return Read((com.zenmerix.async.ClientChatBlockedRequest)value, source);
            case 87: return Read((com.zenmerix.async.GetChatHistoryRequest)value, source);
            case 88: return Read((com.zenmerix.async.ChatHistoryEntry)value, source);
            case 89: return Read((com.zenmerix.async.ClientChatHistoryRequest)value, source);
            case 90: return Read((com.zenmerix.async.PlayerTimeoutRequest)value, source);
            case 91: return Read((com.zenmerix.async.ErrorRequest)value, source);
            case 92: return Read((com.zenmerix.async.PlayerPresenceUpdateRequest)value, source);
            case 93: return Read((com.zenmerix.async.GameOverRequest)value, source);
            case 94: return Read((com.zenmerix.async.GameOutcomeRequest)value, source);
            case 95: return Read((com.zenmerix.async.GameOutcomeConfirmationRequest)value, source);
            case 96: return Read((com.zenmerix.async.GameAbortRequest)value, source);
            case 97: return Read((com.zenmerix.async.GameAbortedRequest)value, source);
            case 98: return Read((com.zenmerix.async.GameAbortedConfirmationRequest)value, source);
            case 99: return Read((com.zenmerix.async.GameForfeitRequest)value, source);
            case 100: return Read((com.zenmerix.async.GameForfeitedRequest)value, source);
            case 101: return Read((com.zenmerix.async.WaitingMessagesRequest)value, source);
            case 102: return Read((com.zenmerix.async.WhatsNewPussycatRequest)value, source);
            case 103: return Read((com.zenmerix.async.GameStatusReportRequest)value, source);
            case 104: return Read((com.zenmerix.async.AsyncBuddyListRequest)value, source);
            case 105: return Read((com.zenmerix.async.AsyncBuddyListContentRequest)value, source);
            case 106: return Read((com.zenmerix.async.AsyncBuddyPresencePartialUpdateRequest)value, source);
            case 107: return Read((com.zenmerix.async.AsyncBuddyManagementRequest)value, source);
            case 108: return Read((com.zenmerix.async.AsyncBuddyAddedRequest)value, source);
            case 109: return Read((com.zenmerix.async.AsyncBuddyRemovedRequest)value, source);
            case 110: return Read((com.zenmerix.async.SubscribePresenceServiceRequest)value, source);
            case 111: return Read((com.zenmerix.async.UnsubscribePresenceServiceRequest)value, source);
            case 112: return Read((com.zenmerix.async.RegisterPresenceRequest)value, source);
            case 113: return Read((com.zenmerix.async.UnregisterPresenceRequest)value, source);
            case 114: return Read((com.zenmerix.async.SwitchedToGameRequest)value, source);
            case 115: return Read((com.zenmerix.async.EnterLobbyRequest)value, source);
            case 116: return Read((com.zenmerix.async.LobbyEnteredRequest)value, source);
            case 117: return Read((com.zenmerix.async.ExitLobbyRequest)value, source);
            case 118: return Read((com.zenmerix.async.LobbyExitedRequest)value, source);
            case 119: return Read((com.zenmerix.async.LobbyPlayerListRequest)value, source);
            case 120: return Read((com.zenmerix.async.AskPlayerInfoRequest)value, source);
            case 121: return Read((com.zenmerix.async.LobbyPlayerInfoRequest)value, source);
            case 122: return Read((com.zenmerix.async.LobbyCreateGameRequest)value, source);
            case 123: return Read((com.zenmerix.async.LobbyGameCreatedRequest)value, source);
            case 124: return Read((com.zenmerix.async.LobbyGameListRequest)value, source);
            // Key 125 reads a plain list type placed between lobby requests. Key order mixes
            // payloads and requests throughout this range, so the type named in the cast is the
            // only guide to what a key reads.
            case 125: return Read((com.zenmerix.async.GameList)value, source);
            case 126: return Read((com.zenmerix.async.LobbyJoinGameRequest)value, source);
            case 127: return Read((com.zenmerix.async.LobbyNewPlayerRequest)value, source);
            case 128: return Read((com.zenmerix.async.LobbyJoinDeniedRequest)value, source);
            case 129: return Read((com.zenmerix.async.LobbyLeaveGameRequest)value, source);
            case 130: return Read((com.zenmerix.async.LobbyPlayerLeftGameRequest)value, source);
            case 131: return Read((com.zenmerix.async.PlayerReplacedRequest)value, source);
            case 132: return Read((com.zenmerix.async.LeaveSyncGameRequest)value, source);
            case 133: return Read((com.zenmerix.async.ResumeSyncGameRequest)value, source);
            case 134: return Read((com.zenmerix.async.AnswerInvitationRequest)value, source);
            case 135: return Read((com.zenmerix.async.InvitationAnsweredRequest)value, source);
            case 136: return Read((com.zenmerix.async.PauseClockRequest)value, source);
            case 137: return Read((com.zenmerix.async.ClockPausedRequest)value, source);
            case 138: return Read((com.zenmerix.async.ResumeClockRequest)value, source);
            case 139: return Read((com.zenmerix.async.ClockResumedRequest)value, source);
            case 140: return Read((com.zenmerix.async.GetClocksRequest)value, source);
            case 141: return Read((com.zenmerix.async.ClocksStatusRequest)value, source);
            case 142: return Read((com.zenmerix.async.AsyncIgnoreListRequest)value, source);
            case 143: return Read((com.zenmerix.async.AsyncIgnoreListContentRequest)value, source);
            case 144: return Read((com.zenmerix.async.AsyncIgnoreManagementRequest)value, source);
            case 145: return Read((com.zenmerix.async.AsyncIgnoreAddedRequest)value, source);
            case 146: return Read((com.zenmerix.async.AsyncIgnoreRemovedRequest)value, source);
            case 147: return Read((com.zenmerix.async.UserDataUpdateRequiredRequest)value, source);
            case 148: return Read((com.zenmerix.async.UpdateUserDataRequest)value, source);
            case 149: return Read((com.zenmerix.async.UserDataUpdatedRequest)value, source);
            case 150: return Read((com.zenmerix.async.SubscribeToObservableGameListRequest)value, source);
            case 151: return Read((com.zenmerix.async.SubscribedToObservableGameListRequest)value, source);
            case 152: return Read((com.zenmerix.async.ObservableGameListRequest)value, source);
            case 153: return Read((com.zenmerix.async.StartObserveGameRequest)value, source);
            case 154: return Read((com.zenmerix.async.StopObserveGameRequest)value, source);
            case 155: return Read((com.zenmerix.async.GameObservedRequest)value, source);
            case 156: return Read((com.zenmerix.async.GameNotification)value, source);
            case 157: return Read((com.zenmerix.async.SmallPlayer)value, source);
            case 158: return Read((com.zenmerix.async.GameDetails)value, source);
            case 159: return Read((com.zenmerix.async.GameConfiguration)value, source);
            case 160: return Read((com.zenmerix.async.GameClock)value, source);
            case 161: return Read((com.zenmerix.async.InvitationDetails)value, source);
            case 162: return Read((com.zenmerix.async.PlayerPregameData)value, source);
            case 163: return Read((com.zenmerix.async.Message)value, source);
            case 164: return Read((com.zenmerix.async.TableRequest)value, source);
            case 165: return Read((com.zenmerix.async.ChatRequest)value, source);
            case 166: return Read((com.zenmerix.async.AuthRequest)value, source);
            case 167: return Read((com.zenmerix.async.DisconnectRequest)value, source);
            case 168: return Read((com.zenmerix.async.TableListRequest)value, source);
            case 169: return Read((com.zenmerix.async.LurkRequest)value, source);
            case 170: return Read((com.zenmerix.async.PlayerInfoRequest)value, source);
            case 171: return Read((com.zenmerix.async.FindInfoRequest)value, source);
            case 172: return Read((com.zenmerix.async.StartGameRequest)value, source);
            // Keys 173 and 174 are separate: one reads the compressed list and the other the
            // request type. Passing a non-null object of the other type to either key fails at the
            // cast with InvalidCastException.
            case 173: return Read((com.zenmerix.async.CompressedTableList)value, source);
            case 174: return Read((com.zenmerix.async.CompressedTableListRequest)value, source);
            case 175: return Read((com.zenmerix.async.BuddyListRequest)value, source);
            case 176: return Read((com.zenmerix.async.YourTurnRequest)value, source);
            case 177: return Read((com.zenmerix.async.OKRequest)value, source);
            case 178: return Read((com.zenmerix.async.EndMatchRequest)value, source);
            case 179: return Read((com.zenmerix.async.NewPlayerRequest)value, source);
            case 180: return Read((com.zenmerix.async.LeaveGameRequest)value, source);
            case 181: return Read((com.zenmerix.async.ChangeVisibilityRequest)value, source);
            case 182: return Read((com.zenmerix.async.InitiateInvitationRequest)value, source);
            case 183: return Read((com.zenmerix.async.InvitationRequest)value, source);
            case 184: return Read((com.zenmerix.async.InvitationCancelledRequest)value, source);
            case 185: return Read((com.zenmerix.async.InvitationDeniedRequest)value, source);
            case 186: return Read((com.zenmerix.async.InvitationAcceptedRequest)value, source);
            case 187: return Read((com.zenmerix.async.RematchAcceptRequest)value, source);
            case 188: return Read((com.zenmerix.async.RematchAcceptedRequest)value, source);
            case 189: return Read((com.zenmerix.async.RematchInvitationRequest)value, source);
            case 190: return Read((com.zenmerix.async.UserAgentRequest)value, source);
            case 191: return Read((com.zenmerix.async.LobbyContentRequest)value, source);
            case 192: return Read((com.zenmerix.async.HotswapTableRequest)value, source);
            case 193: return Read((com.zenmerix.async.KickRequest)value, source);
            case 194: return Read((com.zenmerix.async.RefreshRightsRequest)value, source);
            case 195: return Read((com.zenmerix.async.PlayerInfoChangedRequest)value, source);
            case 196: return Read((com.zenmerix.async.PingRequest)value, source);
            // Keys 197 and 198 are the first enum cases. An enum is a value type, and unboxing a
            // null object to it throws NullReferenceException, so a null value is swapped for
            // default(T), the enum's zero value. For example, Deserialize(197, null, reader) calls
            // Read(default(GameStatus), reader), while a boxed GameStatus is unboxed and passed on
            // as it is. A boxed value of the enum's underlying integer type also unboxes, because
            // C# allows that conversion.
            case 197: return value == null ? Read(default(com.zenmerix.async.GameStatus), source) : Read((com.zenmerix.async.GameStatus)value, source);
            case 198: return value == null ? Read(default(com.zenmerix.async.ErrorCode), source) : Read((com.zenmerix.async.ErrorCode)value, source);
            case 199: return Read((com.zenmerix.async.PlayerSession)value, source);
            case 200: return Read((com.zenmerix.async.PartnerToken)value, source);
            case 201: return Read((com.zenmerix.async.Credentials)value, source);
            case 202: return Read((com.zenmerix.async.Address)value, source);
            case 203: return Read((com.zenmerix.async.EmbeddedPayload)value, source);
            case 204: return Read((com.zenmerix.async.ContactList)value, source);
            case 205: return Read((com.zenmerix.async.ContactLists)value, source);
            case 206: return Read((com.zenmerix.async.SteamPlayer)value, source);
            // Keys 207 to 210 read through an interface or base type. The cast accepts any derived
            // or implementing object, and the overload is chosen from the static type in the cast,
            // never from the object's runtime type.
            case 207: return Read((RentaBex.WelviNor.Plugin.Domain.Players.IPlayerSeat)value, source);
            case 208: return Read((RentaBex.WelviNor.Plugin.Domain.Message.IMessage)value, source);
            case 209: return Read((RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase)value, source);
            case 210: return Read((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)value, source);
            // Keys 211 to 215 and key 217 are enumerations with the same null-to-default handling.
            // Each of them also has a static helper below that repeats the exact expression.
            case 211: return value == null ? Read(default(RentaBex.WelviNor.Allalor.Domain.Message.MessageType), source) : Read((RentaBex.WelviNor.Allalor.Domain.Message.MessageType)value, source);
            case 212: return value == null ? Read(default(com.zenmerix.GameRankingInfo.RankingUpdateCondition), source) : Read((com.zenmerix.GameRankingInfo.RankingUpdateCondition)value, source);
            case 213: return value == null ? Read(default(com.zenmerix.Achievement.Type), source) : Read((com.zenmerix.Achievement.Type)value, source);
            case 214: return value == null ? Read(default(com.zenmerix.Achievement.Unicity), source) : Read((com.zenmerix.Achievement.Unicity)value, source);
            case 215: return value == null ? Read(default(com.zenmerix.Achievement.Status), source) : Read((com.zenmerix.Achievement.Status)value, source);
            // Key 216 and keys 218 to 222 read nested types with a plain cast. Only the enum cases
            // carry the value == null check, so any enum added to this switch needs that same form
            // to avoid an unboxing exception on a null value.
            case 216: return Read((com.zenmerix.AccessRights.Right)value, source);
            case 217: return value == null ? Read(default(com.zenmerix.game.push.Devices.Type), source) : Read((com.zenmerix.game.push.Devices.Type)value, source);
            // The @ before async is C#'s verbatim identifier escape. It names the same namespace
            // as the unescaped async used in the cases above, so both spellings reach the same
            // types.
            case 218: return Read((com.zenmerix.@async.AutomatchGameData.OnlineFeature)value, source);
            case 219: return Read((com.zenmerix.@async.AutomatchGameData.Requirement)value, source);
            case 220: return Read((com.zenmerix.@async.AutomatchGameData.Property)value, source);
            case 221: return Read((com.zenmerix.@async.StatusReport.PlayerClock)value, source);
            case 222: return Read((com.zenmerix.@async.AsyncAuthRequest.UserAgent)value, source);
            // Keys 223 to 232 read nested response, reason and error enums. Several share a short
            // name such as ResponseStatus, Reason or ERROR, so the enclosing type in the cast is
            // what tells them apart. Each of these keys applies the null-to-default rule.
            case 223: return value == null ? Read(default(com.zenmerix.@async.AsyncAuthRequest.ResponseStatus), source) : Read((com.zenmerix.@async.AsyncAuthRequest.ResponseStatus)value, source);
            case 224: return value == null ? Read(default(com.zenmerix.@async.AsyncDeviceUnlinkedRequest.ResponseStatus), source) : Read((com.zenmerix.@async.AsyncDeviceUnlinkedRequest.ResponseStatus)value, source);
            case 225: return Read((com.zenmerix.@async.WaitingMessagesRequest.GameMessages)value, source);
            case 226: return value == null ? Read(default(com.zenmerix.@async.WhatsNewPussycatRequest.ResponseStatus), source) : Read((com.zenmerix.@async.WhatsNewPussycatRequest.ResponseStatus)value, source);
            case 227: return value == null ? Read(default(com.zenmerix.@async.LobbyExitedRequest.ExitReason), source) : Read((com.zenmerix.@async.LobbyExitedRequest.ExitReason)value, source);
            case 228: return value == null ? Read(default(com.zenmerix.@async.LobbyJoinDeniedRequest.Reason), source) : Read((com.zenmerix.@async.LobbyJoinDeniedRequest.Reason)value, source);
            // Key 229 reads an enum from the lobby namespace that is not nested in any request
            // type, yet it gets the same null-to-default treatment as the nested enums around it.
            case 229: return value == null ? Read(default(com.zenmerix.lobby.PlayerLeftReason), source) : Read((com.zenmerix.lobby.PlayerLeftReason)value, source);
            case 230: return value == null ? Read(default(com.zenmerix.@async.PlayerReplacedRequest.ReplacementReason), source) : Read((com.zenmerix.@async.PlayerReplacedRequest.ReplacementReason)value, source);
            case 231: return value == null ? Read(default(com.zenmerix.@async.InvitationAnsweredRequest.ERROR), source) : Read((com.zenmerix.@async.InvitationAnsweredRequest.ERROR)value, source);
            case 232: return value == null ? Read(default(com.zenmerix.@async.ClockResumedRequest.ERROR), source) : Read((com.zenmerix.@async.ClockResumedRequest.ERROR)value, source);
            case 233: return Read((com.zenmerix.@async.InvitationDetails.Confirmation)value, source);
            case 234: return value == null ? Read(default(com.zenmerix.@async.LobbyNewPlayerRequest.Reason), source) : Read((com.zenmerix.@async.LobbyNewPlayerRequest.Reason)value, source);
            case 235: return Read((com.zenmerix.@async.TableRequest.GameDetail)value, source);
            case 236: return value == null ? Read(default(com.zenmerix.@async.PlayerSession.CustLvl1Prefetch), source) : Read((com.zenmerix.@async.PlayerSession.CustLvl1Prefetch)value, source);
            // Key 237 reads an enum nested in IdManager, a type with no key of its own in this
            // switch. A nested enum can have a key without its declaring type having one.
            case 237: return value == null ? Read(default(com.zenmerix.@async.IdManager.Domain), source) : Read((com.zenmerix.@async.IdManager.Domain)value, source);
            // Key 238 reads a nested AutomatchGameData type numbered apart from its siblings at
            // keys 218 to 220, which again shows that keys are not grouped by declaring type.
            case 238: return Read((com.zenmerix.@async.AutomatchGameData.Value)value, source);
            case 239: return value == null ? Read(default(com.zenmerix.@async.SmallPlayer.Status), source) : Read((com.zenmerix.@async.SmallPlayer.Status)value, source);
            case 240: return value == null ? Read(default(com.zenmerix.@async.GameDetails.Status), source) : Read((com.zenmerix.@async.GameDetails.Status)value, source);
            // Any key outside 0 to 240, including a negative one, returns null without calling the
            // reader. The stream position is left where it was, and the caller gets null rather
            // than an exception.
            default: return null;
        }
    }

    /// <summary>
    /// Repeats the key 197 expression as a static method, so it can be called without a model
    /// instance or a key. Keep the two in step, because a change to one is not reflected in the
    /// other. The result comes back typed as object.
    /// </summary>
    internal static object ReadGameStatus(object value, ProtoBuf.ProtoReader source)
    {
        return value == null ? Read(default(com.zenmerix.@async.GameStatus), source) : Read((com.zenmerix.@async.GameStatus)value, source);
    }

    /// <summary>
    /// Repeats the key 198 expression. A null value becomes default(ErrorCode) before the reader is
    /// applied, and a non-null value must be a boxed ErrorCode or its underlying integer type, or
    /// the unboxing throws.
    /// </summary>
    internal static object ReadErrorCode(object value, ProtoBuf.ProtoReader source)
    {
        return value == null ? Read(default(com.zenmerix.@async.ErrorCode), source) : Read((com.zenmerix.@async.ErrorCode)value, source);
    }

    /// <summary>
    /// Repeats the key 211 expression for the game-side MessageType. The async Message type has no
    /// enum helper here, so this helper reads only the enum nested in the game-side message
    /// namespace.
    /// </summary>
    internal static object ReadMessageType(object value, ProtoBuf.ProtoReader source)
    {
        return value == null ? Read(default(RentaBex.WelviNor.Allalor.Domain.Message.MessageType), source) : Read((RentaBex.WelviNor.Allalor.Domain.Message.MessageType)value, source);
    }

    /// <summary>
    /// Repeats the key 212 expression. A null value starts the read from RankingUpdateCondition's
    /// zero value, the same starting point the switch uses.
    /// </summary>
    internal static object ReadRankingUpdateCondition(object value, ProtoBuf.ProtoReader source)
    {
        return value == null ? Read(default(com.zenmerix.GameRankingInfo.RankingUpdateCondition), source) : Read((com.zenmerix.GameRankingInfo.RankingUpdateCondition)value, source);
    }

    /// <summary>
    /// Repeats the key 213 expression for Achievement.Type. The nested enums Type, Unicity and
    /// Status each have their own helper and key, so choosing the wrong helper casts to the wrong
    /// enum rather than failing at compile time.
    /// </summary>
    internal static object ReadAchievementType(object value, ProtoBuf.ProtoReader source)
    {
        return value == null ? Read(default(com.zenmerix.Achievement.Type), source) : Read((com.zenmerix.Achievement.Type)value, source);
    }

    /// <summary>
    /// Repeats the key 214 expression. A boxed Achievement.Status passed here throws
    /// InvalidCastException at the unboxing, even though both enums are nested in Achievement.
    /// </summary>
    internal static object ReadAchievementUnicity(object value, ProtoBuf.ProtoReader source)
    {
        return value == null ? Read(default(com.zenmerix.Achievement.Unicity), source) : Read((com.zenmerix.Achievement.Unicity)value, source);
    }

    /// <summary>
    /// Repeats the key 215 expression. With a null value, the Read overload receives
    /// default(Achievement.Status) and never sees null.
    /// </summary>
    internal static object ReadAchievementStatus(object value, ProtoBuf.ProtoReader source)
    {
        return value == null ? Read(default(com.zenmerix.Achievement.Status), source) : Read((com.zenmerix.Achievement.Status)value, source);
    }

    /// <summary>
    /// Repeats the key 217 expression for the enum nested in Devices. Key 36, which reads the
    /// separate DeviceType, has no null check and no helper, so the two are handled differently.
    /// </summary>
    internal static object ReadDevicesType(object value, ProtoBuf.ProtoReader source)
    {
        return value == null ? Read(default(com.zenmerix.game.push.Devices.Type), source) : Read((com.zenmerix.game.push.Devices.Type)value, source);
    }
}
