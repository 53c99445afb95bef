/*
 * Picks the protobuf-net writer for an object from the integer key that identifies its type, then
 * writes the object to the given ProtoWriter. Serialize overrides the TypeModel hook that
 * protobuf-net calls with a type key and a destination writer. Each case casts the object to one
 * type, and that cast makes the compiler choose the matching Write overload; the case then returns
 * at once. The keys run without gaps from 0 to 240. They come in rough groups: seat and game-event
 * types, player, ranking and achievement types, push-notification types, session and request
 * types, broad base types, and finally nested types. The method keeps no state between calls, and
 * all output goes through dest.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class SoldeLix : TypeModel
{
    /// <summary>
    /// protobuf-net calls this with the key the model assigned to the object's type, and with the
    /// object itself. If the key and the runtime type disagree, the cast throws
    /// InvalidCastException before anything is written. A key outside 0 to 240 matches no case, so
    /// the method returns without writing to dest and without throwing.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoWriter dest)
    {
        // The switch is the only logic: each key selects exactly one cast and one Write call.
        // Every case ends in return, so no case falls through and nothing runs after a matching
        // Write. Control reaches the end of the method only when the key is unmatched. For
        // example, key 8 casts to PlaceTileEvent and calls the PlaceTileEvent overload, while key
        // 9 sends a PlaceMeepleEvent to a different overload.
        switch(key)
        {
		// Keys 0 to 2 are the three seat kinds: distant, local and robot. If a seat object is also
		// assignable to IPlayerSeat at key 207, both casts would succeed on it. Only the key
		// passed in decides which writer runs.
		case 0:
            // The cast also fixes the overload: Write is chosen at compile time from the static
            // type DistantPlayerSeat. Changing the cast type would therefore send the same key to
            // a different writer.
            Write((RentaBex.WelviNor.Plugin.Domain.Players.DistantPlayerSeat)value, dest);
            return;
        case 1:
            // LocalPlayerSeat gets its own key and overload, separate from DistantPlayerSeat. A
            // local seat object given key 0 would fail the cast rather than be written as a
            // distant seat.
            Write((RentaBex.WelviNor.Plugin.Domain.Players.LocalPlayerSeat)value, dest);
            return;
        case 2:
            // Robot seats follow the same pattern at key 2. That ends the seat group before the
            // message and event keys.
            Write((RentaBex.WelviNor.Plugin.Domain.Players.RobotPlayerSeat)value, dest);
            return;
        case 3:
            // Key 3 takes the Message type from the game's domain namespace. It is a different
            // type from the Message at key 163 in the async namespace. The fully qualified names
            // are all that keep the two apart, so neither can be shortened by a using directive
            // without becoming ambiguous.
            Write((RentaBex.WelviNor.Allalor.Domain.Message.Message)value, dest);
            return;
        case 4:
            // Keys 4 to 10 are game-state events: taking back a meeple, picking a colour, starting
            // the game, passing to the next player, placing a tile, placing a meeple, and a
            // version event. Each has its own writer.
            Write((RentaBex.WelviNor.Allalor.Domain.GameState.Events.TakeBackMeepleEvent)value, dest);
            return;
        case 5:
            Write((RentaBex.WelviNor.Allalor.Domain.GameState.Events.PickedColorEvent)value, dest);
            return;
        case 6:
            Write((RentaBex.WelviNor.Allalor.Domain.GameState.Events.StartGameEvent)value, dest);
            return;
        case 7:
            Write((RentaBex.WelviNor.Allalor.Domain.GameState.Events.NextPlayerEvent)value, dest);
            return;
        case 8:
            Write((RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceTileEvent)value, dest);
            return;
        case 9:
            Write((RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceMeepleEvent)value, dest);
            return;
        case 10:
            Write((RentaBex.WelviNor.Allalor.Domain.GameState.Events.VersionEvent)value, dest);
            return;
		case 11:
            // Keys 11 to 33 move to the core server model: player, game data, preferences, table,
            // client, buddies, avatar, ranks and ranking updates, scores and outcomes,
            // achievements, access rights, invitations and rematch data.
            Write((com.zenmerix.Player)value, dest);
            return;
        case 12:
            Write((com.zenmerix.GameData)value, dest);
            return;
        case 13:
            Write((com.zenmerix.PlayerPreferences)value, dest);
            return;
        case 14:
            Write((com.zenmerix.Table)value, dest);
            return;
        case 15:
            Write((com.zenmerix.Client)value, dest);
            return;
        case 16:
            Write((com.zenmerix.Buddy)value, dest);
            return;
        case 17:
            // BuddyList at 17 and AsyncBuddyList at 57 are distinct types with distinct writers.
            // Passing one with the other's key fails at the cast.
            Write((com.zenmerix.BuddyList)value, dest);
            return;
        case 18:
            Write((com.zenmerix.Avatar)value, dest);
            return;
        case 19:
            Write((com.zenmerix.Rank)value, dest);
            return;
        case 20:
            Write((com.zenmerix.PlayerRankingUpdate)value, dest);
            return;
        case 21:
            // Ranking data spans 19 to 23: Rank, per-player and overall ranking updates,
            // FinalScore and GameRankingInfo. GameRankingInfo also has a nested
            // RankingUpdateCondition at 212.
            Write((com.zenmerix.RankingUpdate)value, dest);
            return;
        case 22:
            Write((com.zenmerix.FinalScore)value, dest);
            return;
        case 23:
            Write((com.zenmerix.GameRankingInfo)value, dest);
            return;
        case 24:
            Write((com.zenmerix.GameOutcome)value, dest);
            return;
        case 25:
            Write((com.zenmerix.PlayerAchievement)value, dest);
            return;
        case 26:
            // Achievement at 26 has three nested types keyed later: Type at 213, Unicity at 214
            // and Status at 215. The outer type and its nested types are therefore not on adjacent
            // keys.
            Write((com.zenmerix.Achievement)value, dest);
            return;
        case 27:
            Write((com.zenmerix.PlayerAchievementUpdate)value, dest);
            return;
        case 28:
            Write((com.zenmerix.AchievementUpdate)value, dest);
            return;
        case 29:
            // AccessRights at 29 pairs with its nested Right at 216. Both are written separately,
            // each through the overload picked by its own cast.
            Write((com.zenmerix.AccessRights)value, dest);
            return;
        case 30:
            Write((com.zenmerix.Invitation)value, dest);
            return;
        case 31:
            Write((com.zenmerix.RematchData)value, dest);
            return;
        case 32:
            // This cast accepts any object assignable to IGameDetails, so the writer receives the
            // object under that static type whatever its runtime type is. The same holds for
            // IPlayer at 33.
            Write((com.zenmerix.IGameDetails)value, dest);
            return;
        case 33:
            Write((com.zenmerix.IPlayer)value, dest);
            return;
        case 34:
            // Keys 34 to 51 are the push namespace. They cover device lists and devices,
            // notifications, pushing to a device, errors, registering and unregistering push
            // objects, enabling push, registration contexts including Steam ones, and messages for
            // invalid or changed tokens.
            Write((com.zenmerix.game.push.Devices)value, dest);
            return;
        case 35:
            Write((com.zenmerix.game.push.Device)value, dest);
            return;
        case 36:
            // DeviceType here at 36 is a separate type from Devices.Type at 217. The qualified
            // names keep the two apart, and each has its own overload.
            Write((com.zenmerix.game.push.DeviceType)value, dest);
            return;
        case 37:
            Write((com.zenmerix.game.push.Notification)value, dest);
            return;
        case 38:
            Write((com.zenmerix.game.push.PushToDevice)value, dest);
            return;
        case 39:
            Write((com.zenmerix.game.push.Error)value, dest);
            return;
        case 40:
            Write((com.zenmerix.game.push.RegisterPushObject)value, dest);
            return;
        case 41:
            Write((com.zenmerix.game.push.PushObjectRegistration)value, dest);
            return;
        case 42:
            Write((com.zenmerix.game.push.UnregisterPushObject)value, dest);
            return;
        case 43:
            Write((com.zenmerix.game.push.PushObjectUnregistered)value, dest);
            return;
        case 44:
            Write((com.zenmerix.game.push.EnablePushNotification)value, dest);
            return;
        case 45:
            Write((com.zenmerix.game.push.PushRegistration)value, dest);
            return;
        case 46:
            Write((com.zenmerix.game.push.PushContext)value, dest);
            return;
        case 47:
            Write((com.zenmerix.game.push.SteamPushRegistration)value, dest);
            return;
        case 48:
            Write((com.zenmerix.game.push.SteamPushContext)value, dest);
            return;
        case 49:
            Write((com.zenmerix.game.push.TokenMessage)value, dest);
            return;
        case 50:
            Write((com.zenmerix.game.push.InvalidTokenMessage)value, dest);
            return;
        case 51:
            Write((com.zenmerix.game.push.TokenChangedMessage)value, dest);
            return;
        case 52:
            // Keys 52 to 206 form the largest block, the async namespace. It holds sessions and
            // status reports, buddy and ignore lists, authentication and connection messages, game
            // engagement, actions, chat, lobby, invitations, clocks, observing and tables.
            Write((com.zenmerix.async.Session)value, dest);
            return;
        case 53:
            // AutomatchGameData at 53 has the most nested types: OnlineFeature, Requirement and
            // Property at 218 to 220, and Value at 238. Requirement in turn has Function and Type
            // at 239 and 240.
            Write((com.zenmerix.async.AutomatchGameData)value, dest);
            return;
        case 54:
            Write((com.zenmerix.async.StatusReport)value, dest);
            return;
        case 55:
            Write((com.zenmerix.async.NotificationData)value, dest);
            return;
        case 56:
            Write((com.zenmerix.async.AsyncBuddy)value, dest);
            return;
        case 57:
            Write((com.zenmerix.async.AsyncBuddyList)value, dest);
            return;
        case 58:
            Write((com.zenmerix.async.AsyncIgnore)value, dest);
            return;
        case 59:
            Write((com.zenmerix.async.AsyncIgnoreList)value, dest);
            return;
        case 60:
            Write((com.zenmerix.async.KarmaUpdate)value, dest);
            return;
        case 61:
            Write((com.zenmerix.async.Packet)value, dest);
            return;
        case 62:
            // AsyncAuthRequest at 62 is distinct from AuthRequest at 166 and from UserAgentRequest
            // at 190. Its nested UserAgent type is keyed at 222.
            Write((com.zenmerix.async.AsyncAuthRequest)value, dest);
            return;
        case 63:
            Write((com.zenmerix.async.AsyncUnlinkDeviceRequest)value, dest);
            return;
        case 64:
            Write((com.zenmerix.async.AsyncDeviceUnlinkedRequest)value, dest);
            return;
        case 65:
            Write((com.zenmerix.async.AsyncConnectedRequest)value, dest);
            return;
        case 66:
            Write((com.zenmerix.async.AsyncConnectionErrorRequest)value, dest);
            return;
        case 67:
            Write((com.zenmerix.async.AsyncDisconnectRequest)value, dest);
            return;
        case 68:
            Write((com.zenmerix.async.EngageGameRequest)value, dest);
            return;
        case 69:
            Write((com.zenmerix.async.GameEngagedRequest)value, dest);
            return;
        case 70:
            Write((com.zenmerix.async.DisengageGameRequest)value, dest);
            return;
        case 71:
            Write((com.zenmerix.async.GameDisengagedRequest)value, dest);
            return;
        case 72:
            Write((com.zenmerix.async.GameCreatedRequest)value, dest);
            return;
        case 73:
            Write((com.zenmerix.async.EngageGameWithFriendsRequest)value, dest);
            return;
        case 74:
            Write((com.zenmerix.async.PlayerJoinedRequest)value, dest);
            return;
        case 75:
            Write((com.zenmerix.async.AskServerStatisticsRequest)value, dest);
            return;
        case 76:
            Write((com.zenmerix.async.ServerStatisticsRequest)value, dest);
            return;
        case 77:
            Write((com.zenmerix.async.EstimateGameEngagementDurationRequest)value, dest);
            return;
        case 78:
            Write((com.zenmerix.async.GameEngagementDurationEstimationRequest)value, dest);
            return;
        case 79:
            Write((com.zenmerix.async.ActionRequiredRequest)value, dest);
            return;
        case 80:
            Write((com.zenmerix.async.CommitActionRequest)value, dest);
            return;
        case 81:
            Write((com.zenmerix.async.ActionCommitedRequest)value, dest);
            return;
        case 82:
            Write((com.zenmerix.async.MulticastDataRequest)value, dest);
            return;
        case 83:
            Write((com.zenmerix.async.ClientDataRequest)value, dest);
            return;
        case 84:
            Write((com.zenmerix.async.MulticastChatRequest)value, dest);
            return;
        case 85:
            Write((com.zenmerix.async.ClientChatRequest)value, dest);
            return;
        case 86:
            Write((com.zenmerix.async.ClientChatBlockedRequest)value, dest);
            return;
        case 87:
            Write((com.zenmerix.async.GetChatHistoryRequest)value, dest);
            return;
        case 88:
            // Keys do not separate requests from plain data types. ChatHistoryEntry sits at 88,
            // between GetChatHistoryRequest at 87 and ClientChatHistoryRequest at 89.
            Write((com.zenmerix.async.ChatHistoryEntry)value, dest);
            return;
        case 89:
            Write((com.zenmerix.async.ClientChatHistoryRequest)value, dest);
            return;
        case 90:
            // PlayerTimeoutRequest at 90 has a nested PlayerStatus at 224. WaitingMessagesRequest
            // at 101 likewise has GameMessages at 225.
            Write((com.zenmerix.async.PlayerTimeoutRequest)value, dest);
            return;
        case 91:
            Write((com.zenmerix.async.ErrorRequest)value, dest);
            return;
        case 92:
            Write((com.zenmerix.async.PlayerPresenceUpdateRequest)value, dest);
            return;
        case 93:
            Write((com.zenmerix.async.GameOverRequest)value, dest);
            return;
        case 94:
            Write((com.zenmerix.async.GameOutcomeRequest)value, dest);
            return;
        case 95:
            Write((com.zenmerix.async.GameOutcomeConfirmationRequest)value, dest);
            return;
        case 96:
            Write((com.zenmerix.async.GameAbortRequest)value, dest);
            return;
        case 97:
            Write((com.zenmerix.async.GameAbortedRequest)value, dest);
            return;
        case 98:
            Write((com.zenmerix.async.GameAbortedConfirmationRequest)value, dest);
            return;
        case 99:
            Write((com.zenmerix.async.GameForfeitRequest)value, dest);
            return;
        case 100:
            Write((com.zenmerix.async.GameForfeitedRequest)value, dest);
            return;
        case 101:
            Write((com.zenmerix.async.WaitingMessagesRequest)value, dest);
            return;
        case 102:
            Write((com.zenmerix.async.WhatsNewPussycatRequest)value, dest);
            return;
        case 103:
            Write((com.zenmerix.async.GameStatusReportRequest)value, dest);
            return;
        case 104:
            Write((com.zenmerix.async.AsyncBuddyListRequest)value, dest);
            return;
        case 105:
            Write((com.zenmerix.async.AsyncBuddyListContentRequest)value, dest);
            return;
        case 106:
            Write((com.zenmerix.async.AsyncBuddyPresencePartialUpdateRequest)value, dest);
            return;
        case 107:
            Write((com.zenmerix.async.AsyncBuddyManagementRequest)value, dest);
            // Buddy management uses 104 to 109, a request and reply pattern. The nested Operation
            // type is at 226, and the ignore list repeats the same shape at 142 to 146, with its
            // own Operation at 228.
            return;
        case 108:
            Write((com.zenmerix.async.AsyncBuddyAddedRequest)value, dest);
            return;
        case 109:
            Write((com.zenmerix.async.AsyncBuddyRemovedRequest)value, dest);
            return;
        case 110:
            Write((com.zenmerix.async.SubscribePresenceServiceRequest)value, dest);
            return;
        case 111:
            Write((com.zenmerix.async.UnsubscribePresenceServiceRequest)value, dest);
            return;
        case 112:
            Write((com.zenmerix.async.RegisterPresenceRequest)value, dest);
            return;
        case 113:
            Write((com.zenmerix.async.UnregisterPresenceRequest)value, dest);
            return;
        case 114:
            Write((com.zenmerix.async.SwitchedToGameRequest)value, dest);
            return;
        case 115:
            Write((com.zenmerix.async.EnterLobbyRequest)value, dest);
            return;
        case 116:
            Write((com.zenmerix.async.LobbyEnteredRequest)value, dest);
            return;
        case 117:
            Write((com.zenmerix.async.ExitLobbyRequest)value, dest);
            return;
        case 118:
            Write((com.zenmerix.async.LobbyExitedRequest)value, dest);
            return;
        case 119:
            Write((com.zenmerix.async.LobbyPlayerListRequest)value, dest);
            return;
        case 120:
            Write((com.zenmerix.async.AskPlayerInfoRequest)value, dest);
            return;
        case 121:
            Write((com.zenmerix.async.LobbyPlayerInfoRequest)value, dest);
            return;
        case 122:
            Write((com.zenmerix.async.LobbyCreateGameRequest)value, dest);
            return;
        case 123:
            Write((com.zenmerix.async.LobbyGameCreatedRequest)value, dest);
            return;
        case 124:
            Write((com.zenmerix.async.LobbyGameListRequest)value, dest);
            return;
        case 125:
            // GameList at 125 is a data type placed among lobby requests. It is written by its own
            // overload, not by any of the lobby request writers.
            Write((com.zenmerix.async.GameList)value, dest);
            return;
        case 126:
            Write((com.zenmerix.async.LobbyJoinGameRequest)value, dest);
            return;
        case 127:
            Write((com.zenmerix.async.LobbyNewPlayerRequest)value, dest);
            return;
        case 128:
            Write((com.zenmerix.async.LobbyJoinDeniedRequest)value, dest);
            return;
        case 129:
            Write((com.zenmerix.async.LobbyLeaveGameRequest)value, dest);
            return;
        case 130:
            Write((com.zenmerix.async.LobbyPlayerLeftGameRequest)value, dest);
            return;
        case 131:
            Write((com.zenmerix.async.PlayerReplacedRequest)value, dest);
            return;
        case 132:
            Write((com.zenmerix.async.LeaveSyncGameRequest)value, dest);
            return;
        case 133:
            Write((com.zenmerix.async.ResumeSyncGameRequest)value, dest);
            return;
        case 134:
            Write((com.zenmerix.async.AnswerInvitationRequest)value, dest);
            return;
        case 135:
            Write((com.zenmerix.async.InvitationAnsweredRequest)value, dest);
            return;
        case 136:
            Write((com.zenmerix.async.PauseClockRequest)value, dest);
            // Clock control uses consecutive pairs: PauseClockRequest and ClockPausedRequest at
            // 136 and 137, ResumeClockRequest and ClockResumedRequest at 138 and 139, and
            // GetClocksRequest and ClocksStatusRequest at 140 and 141. Neighbouring keys still
            // reach separate writers.
            return;
        case 137:
            Write((com.zenmerix.async.ClockPausedRequest)value, dest);
            return;
        case 138:
            Write((com.zenmerix.async.ResumeClockRequest)value, dest);
            return;
        case 139:
            Write((com.zenmerix.async.ClockResumedRequest)value, dest);
            return;
        case 140:
            Write((com.zenmerix.async.GetClocksRequest)value, dest);
            return;
        case 141:
            Write((com.zenmerix.async.ClocksStatusRequest)value, dest);
            return;
        case 142:
            Write((com.zenmerix.async.AsyncIgnoreListRequest)value, dest);
            return;
        case 143:
            Write((com.zenmerix.async.AsyncIgnoreListContentRequest)value, dest);
            return;
        case 144:
            Write((com.zenmerix.async.AsyncIgnoreManagementRequest)value, dest);
            return;
        case 145:
            Write((com.zenmerix.async.AsyncIgnoreAddedRequest)value, dest);
            return;
        case 146:
            Write((com.zenmerix.async.AsyncIgnoreRemovedRequest)value, dest);
            return;
        case 147:
            Write((com.zenmerix.async.UserDataUpdateRequiredRequest)value, dest);
            return;
        case 148:
            Write((com.zenmerix.async.UpdateUserDataRequest)value, dest);
            return;
        case 149:
            Write((com.zenmerix.async.UserDataUpdatedRequest)value, dest);
            return;
        case 150:
            Write((com.zenmerix.async.SubscribeToObservableGameListRequest)value, dest);
            return;
        case 151:
            Write((com.zenmerix.async.SubscribedToObservableGameListRequest)value, dest);
            return;
        case 152:
            Write((com.zenmerix.async.ObservableGameListRequest)value, dest);
            return;
        case 153:
            Write((com.zenmerix.async.StartObserveGameRequest)value, dest);
            return;
        case 154:
            Write((com.zenmerix.async.StopObserveGameRequest)value, dest);
            return;
        case 155:
            Write((com.zenmerix.async.GameObservedRequest)value, dest);
            return;
        case 156:
            Write((com.zenmerix.async.GameNotification)value, dest);
            return;
        case 157:
            Write((com.zenmerix.async.SmallPlayer)value, dest);
            return;
        case 158:
            Write((com.zenmerix.async.GameDetails)value, dest);
            return;
        case 159:
            Write((com.zenmerix.async.GameConfiguration)value, dest);
            return;
        case 160:
            Write((com.zenmerix.async.GameClock)value, dest);
            return;
        case 161:
            Write((com.zenmerix.async.InvitationDetails)value, dest);
            return;
        case 162:
            Write((com.zenmerix.async.PlayerPregameData)value, dest);
            return;
        case 163:
            Write((com.zenmerix.async.Message)value, dest);
            return;
        case 164:
            // TableRequest at 164 has two nested types keyed near the end: Type at 234 and
            // GameDetail at 235.
            Write((com.zenmerix.async.TableRequest)value, dest);
            return;
        case 165:
            Write((com.zenmerix.async.ChatRequest)value, dest);
            return;
        case 166:
            Write((com.zenmerix.async.AuthRequest)value, dest);
            return;
        case 167:
            Write((com.zenmerix.async.DisconnectRequest)value, dest);
            return;
        case 168:
            Write((com.zenmerix.async.TableListRequest)value, dest);
            return;
        case 169:
            Write((com.zenmerix.async.LurkRequest)value, dest);
            return;
        case 170:
            Write((com.zenmerix.async.PlayerInfoRequest)value, dest);
            return;
        case 171:
            Write((com.zenmerix.async.FindInfoRequest)value, dest);
            return;
        case 172:
            Write((com.zenmerix.async.StartGameRequest)value, dest);
            return;
        case 173:
            // CompressedTableList at 173 and CompressedTableListRequest at 174 are separate from
            // TableListRequest at 168. Each of the three has its own case and overload.
            Write((com.zenmerix.async.CompressedTableList)value, dest);
            return;
        case 174:
            Write((com.zenmerix.async.CompressedTableListRequest)value, dest);
            return;
        case 175:
            Write((com.zenmerix.async.BuddyListRequest)value, dest);
            return;
        case 176:
            Write((com.zenmerix.async.YourTurnRequest)value, dest);
            return;
        case 177:
            Write((com.zenmerix.async.OKRequest)value, dest);
            return;
        case 178:
            Write((com.zenmerix.async.EndMatchRequest)value, dest);
            return;
        case 179:
            Write((com.zenmerix.async.NewPlayerRequest)value, dest);
            return;
        case 180:
            Write((com.zenmerix.async.LeaveGameRequest)value, dest);
            return;
        case 181:
            Write((com.zenmerix.async.ChangeVisibilityRequest)value, dest);
            return;
        case 182:
            Write((com.zenmerix.async.InitiateInvitationRequest)value, dest);
            return;
        case 183:
            Write((com.zenmerix.async.InvitationRequest)value, dest);
            return;
        case 184:
            Write((com.zenmerix.async.InvitationCancelledRequest)value, dest);
            return;
        case 185:
            Write((com.zenmerix.async.InvitationDeniedRequest)value, dest);
            return;
        case 186:
            Write((com.zenmerix.async.InvitationAcceptedRequest)value, dest);
            return;
        case 187:
            Write((com.zenmerix.async.RematchAcceptRequest)value, dest);
            return;
        case 188:
            Write((com.zenmerix.async.RematchAcceptedRequest)value, dest);
            return;
        case 189:
            Write((com.zenmerix.async.RematchInvitationRequest)value, dest);
            return;
        case 190:
            Write((com.zenmerix.async.UserAgentRequest)value, dest);
            return;
        case 191:
            Write((com.zenmerix.async.LobbyContentRequest)value, dest);
            return;
        case 192:
            Write((com.zenmerix.async.HotswapTableRequest)value, dest);
            return;
        case 193:
            Write((com.zenmerix.async.KickRequest)value, dest);
            return;
        case 194:
            Write((com.zenmerix.async.RefreshRightsRequest)value, dest);
            return;
        case 195:
            Write((com.zenmerix.async.PlayerInfoChangedRequest)value, dest);
            return;
        case 196:
            Write((com.zenmerix.async.PingRequest)value, dest);
            return;
        case 197:
            // GameStatus and ErrorCode are handled like every other key. If either is a value
            // type, a null value fails at the cast with NullReferenceException. If it is a
            // reference type, null passes the cast and reaches Write.
            Write((com.zenmerix.async.GameStatus)value, dest);
            return;
        case 198:
            Write((com.zenmerix.async.ErrorCode)value, dest);
            return;
        case 199:
            Write((com.zenmerix.async.PlayerSession)value, dest);
            return;
        case 200:
            Write((com.zenmerix.async.PartnerToken)value, dest);
            return;
        case 201:
            Write((com.zenmerix.async.Credentials)value, dest);
            return;
        case 202:
            Write((com.zenmerix.async.Address)value, dest);
            return;
        case 203:
            Write((com.zenmerix.async.EmbeddedPayload)value, dest);
            return;
        case 204:
            Write((com.zenmerix.async.ContactList)value, dest);
            return;
        case 205:
            Write((com.zenmerix.async.ContactLists)value, dest);
            return;
        case 206:
            Write((com.zenmerix.async.SteamPlayer)value, dest);
            return;
        case 207:
            // Keys 207 to 210 take broad types: IPlayerSeat, IMessage, GameStateBase and IEvent.
            // Any object assignable to one of these passes its cast. A PlaceTileEvent that
            // implements IEvent could therefore pass both key 8 and key 210, and only the key
            // chooses which writer runs.
            Write((RentaBex.WelviNor.Plugin.Domain.Players.IPlayerSeat)value, dest);
            return;
        case 208:
            Write((RentaBex.WelviNor.Plugin.Domain.Message.IMessage)value, dest);
            return;
        case 209:
            Write((RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase)value, dest);
            return;
        case 210:
            Write((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)value, dest);
            return;
        case 211:
            // MessageType at 211 is its own key, separate from both Message types at 3 and 163.
            // Writing a message and writing its type value are distinct calls.
            Write((RentaBex.WelviNor.Allalor.Domain.Message.MessageType)value, dest);
            return;
        case 212:
            // Keys 212 to 240 are types nested inside types keyed earlier. For example,
            // RankingUpdateCondition belongs to GameRankingInfo at 23. Several of these share
            // short names such as Type, Operation or Status, so only the outer type tells them
            // apart.
            Write((com.zenmerix.GameRankingInfo.RankingUpdateCondition)value, dest);
            return;
        case 213:
            Write((com.zenmerix.Achievement.Type)value, dest);
            return;
        case 214:
            Write((com.zenmerix.Achievement.Unicity)value, dest);
            return;
        case 215:
            Write((com.zenmerix.Achievement.Status)value, dest);
            return;
        case 216:
            Write((com.zenmerix.AccessRights.Right)value, dest);
            return;
        case 217:
            Write((com.zenmerix.game.push.Devices.Type)value, dest);
            return;
        case 218:
            Write((com.zenmerix.async.AutomatchGameData.OnlineFeature)value, dest);
            return;
        case 219:
            Write((com.zenmerix.async.AutomatchGameData.Requirement)value, dest);
            return;
        case 220:
            Write((com.zenmerix.async.AutomatchGameData.Property)value, dest);
            return;
        case 221:
            Write((com.zenmerix.async.StatusReport.PlayerClock)value, dest);
            return;
        case 222:
            Write((com.zenmerix.async.AsyncAuthRequest.UserAgent)value, dest);
            return;
        case 223:
            Write((com.zenmerix.async.AsyncConnectionErrorRequest.ConnectionError)value, dest);
            return;
        case 224:
            Write((com.zenmerix.async.PlayerTimeoutRequest.PlayerStatus)value, dest);
            return;
        case 225:
            Write((com.zenmerix.async.WaitingMessagesRequest.GameMessages)value, dest);
            return;
        case 226:
            Write((com.zenmerix.async.AsyncBuddyManagementRequest.Operation)value, dest);
            return;
        case 227:
            Write((com.zenmerix.async.LobbyJoinDeniedRequest.JoinError)value, dest);
            return;
        case 228:
            Write((com.zenmerix.async.AsyncIgnoreManagementRequest.Operation)value, dest);
            return;
        case 229:
            Write((com.zenmerix.async.GameObservedRequest.Status)value, dest);
            return;
        case 230:
            Write((com.zenmerix.async.GameNotification.Event)value, dest);
            return;
        case 231:
            Write((com.zenmerix.async.GameConfiguration.GameMode)value, dest);
            return;
        case 232:
            Write((com.zenmerix.async.GameConfiguration.Observers)value, dest);
            return;
        case 233:
            Write((com.zenmerix.async.InvitationDetails.Confirmation)value, dest);
            return;
        case 234:
            // TableRequest.Type at 234 is one of four nested types called Type in this switch,
            // alongside 213, 217 and 240. Each resolves to a different overload.
            Write((com.zenmerix.async.TableRequest.Type)value, dest);
            return;
        case 235:
            Write((com.zenmerix.async.TableRequest.GameDetail)value, dest);
            return;
        case 236:
            Write((com.zenmerix.async.BuddyListRequest.Action)value, dest);
            return;
        case 237:
            Write((com.zenmerix.async.BuddyListRequest.Kind)value, dest);
            return;
        case 238:
            // AutomatchGameData.Value at 238 comes after the other AutomatchGameData nested types
            // at 218 to 220. Types nested in one outer type are therefore not always on adjacent
            // keys.
            Write((com.zenmerix.async.AutomatchGameData.Value)value, dest);
            return;
        case 239:
            // Keys 239 and 240 are nested two levels deep: Function and Type inside
            // AutomatchGameData.Requirement, which is itself at 219. Key 240 is the highest key;
            // any larger or negative key matches nothing, and Serialize returns without writing.
            Write((com.zenmerix.async.AutomatchGameData.Requirement.Function)value, dest);
            return;
        case 240:
            Write((com.zenmerix.async.AutomatchGameData.Requirement.Type)value, dest);
            return;
        }
    }
}
