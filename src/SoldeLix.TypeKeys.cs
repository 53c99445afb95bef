/*
 * The parts of the precompiled model that SoldeLix.Serialize.cs and SoldeLix.Deserialize.cs call:
 * the key of each type and the typed Write and Read that their cases pick. protobuf-net's runtime
 * model does the per-type work, with the same keys, so nested objects come back through the switches
 * here.
 */
using System;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;
using RentaBex.WelviNor.Allalor.Domain.GameState.Events;
using RentaBex.WelviNor.Plugin.Domain.Players;

public sealed partial class SoldeLix
{
    // Key order of the Serialize switch (0 to 240), then the enums only the Deserialize switch names.
    private static readonly Type[] Types =
    {
        typeof(RentaBex.WelviNor.Plugin.Domain.Players.DistantPlayerSeat),
        typeof(RentaBex.WelviNor.Plugin.Domain.Players.LocalPlayerSeat),
        typeof(RentaBex.WelviNor.Plugin.Domain.Players.RobotPlayerSeat),
        typeof(RentaBex.WelviNor.Allalor.Domain.Message.Message),
        typeof(RentaBex.WelviNor.Allalor.Domain.GameState.Events.TakeBackMeepleEvent),
        typeof(RentaBex.WelviNor.Allalor.Domain.GameState.Events.PickedColorEvent),
        typeof(RentaBex.WelviNor.Allalor.Domain.GameState.Events.StartGameEvent),
        typeof(RentaBex.WelviNor.Allalor.Domain.GameState.Events.NextPlayerEvent),
        typeof(RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceTileEvent),
        typeof(RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceMeepleEvent),
        typeof(RentaBex.WelviNor.Allalor.Domain.GameState.Events.VersionEvent),
        typeof(com.zenmerix.Player),
        typeof(com.zenmerix.GameData),
        typeof(com.zenmerix.PlayerPreferences),
        typeof(com.zenmerix.Table),
        typeof(com.zenmerix.Client),
        typeof(com.zenmerix.Buddy),
        typeof(com.zenmerix.BuddyList),
        typeof(com.zenmerix.Avatar),
        typeof(com.zenmerix.Rank),
        typeof(com.zenmerix.PlayerRankingUpdate),
        typeof(com.zenmerix.RankingUpdate),
        typeof(com.zenmerix.FinalScore),
        typeof(com.zenmerix.GameRankingInfo),
        typeof(com.zenmerix.GameOutcome),
        typeof(com.zenmerix.PlayerAchievement),
        typeof(com.zenmerix.Achievement),
        typeof(com.zenmerix.PlayerAchievementUpdate),
        typeof(com.zenmerix.AchievementUpdate),
        typeof(com.zenmerix.AccessRights),
        typeof(com.zenmerix.Invitation),
        typeof(com.zenmerix.RematchData),
        typeof(com.zenmerix.IGameDetails),
        typeof(com.zenmerix.IPlayer),
        typeof(com.zenmerix.game.push.Devices),
        typeof(com.zenmerix.game.push.Device),
        typeof(com.zenmerix.game.push.DeviceType),
        typeof(com.zenmerix.game.push.Notification),
        typeof(com.zenmerix.game.push.PushToDevice),
        typeof(com.zenmerix.game.push.Error),
        typeof(com.zenmerix.game.push.RegisterPushObject),
        typeof(com.zenmerix.game.push.PushObjectRegistration),
        typeof(com.zenmerix.game.push.UnregisterPushObject),
        typeof(com.zenmerix.game.push.PushObjectUnregistered),
        typeof(com.zenmerix.game.push.EnablePushNotification),
        typeof(com.zenmerix.game.push.PushRegistration),
        typeof(com.zenmerix.game.push.PushContext),
        typeof(com.zenmerix.game.push.SteamPushRegistration),
        typeof(com.zenmerix.game.push.SteamPushContext),
        typeof(com.zenmerix.game.push.TokenMessage),
        typeof(com.zenmerix.game.push.InvalidTokenMessage),
        typeof(com.zenmerix.game.push.TokenChangedMessage),
        typeof(com.zenmerix.@async.Session),
        typeof(com.zenmerix.@async.AutomatchGameData),
        typeof(com.zenmerix.@async.StatusReport),
        typeof(com.zenmerix.@async.NotificationData),
        typeof(com.zenmerix.@async.AsyncBuddy),
        typeof(com.zenmerix.@async.AsyncBuddyList),
        typeof(com.zenmerix.@async.AsyncIgnore),
        typeof(com.zenmerix.@async.AsyncIgnoreList),
        typeof(com.zenmerix.@async.KarmaUpdate),
        typeof(com.zenmerix.@async.Packet),
        typeof(com.zenmerix.@async.AsyncAuthRequest),
        typeof(com.zenmerix.@async.AsyncUnlinkDeviceRequest),
        typeof(com.zenmerix.@async.AsyncDeviceUnlinkedRequest),
        typeof(com.zenmerix.@async.AsyncConnectedRequest),
        typeof(com.zenmerix.@async.AsyncConnectionErrorRequest),
        typeof(com.zenmerix.@async.AsyncDisconnectRequest),
        typeof(com.zenmerix.@async.EngageGameRequest),
        typeof(com.zenmerix.@async.GameEngagedRequest),
        typeof(com.zenmerix.@async.DisengageGameRequest),
        typeof(com.zenmerix.@async.GameDisengagedRequest),
        typeof(com.zenmerix.@async.GameCreatedRequest),
        typeof(com.zenmerix.@async.EngageGameWithFriendsRequest),
        typeof(com.zenmerix.@async.PlayerJoinedRequest),
        typeof(com.zenmerix.@async.AskServerStatisticsRequest),
        typeof(com.zenmerix.@async.ServerStatisticsRequest),
        typeof(com.zenmerix.@async.EstimateGameEngagementDurationRequest),
        typeof(com.zenmerix.@async.GameEngagementDurationEstimationRequest),
        typeof(com.zenmerix.@async.ActionRequiredRequest),
        typeof(com.zenmerix.@async.CommitActionRequest),
        typeof(com.zenmerix.@async.ActionCommitedRequest),
        typeof(com.zenmerix.@async.MulticastDataRequest),
        typeof(com.zenmerix.@async.ClientDataRequest),
        typeof(com.zenmerix.@async.MulticastChatRequest),
        typeof(com.zenmerix.@async.ClientChatRequest),
        typeof(com.zenmerix.@async.ClientChatBlockedRequest),
        typeof(com.zenmerix.@async.GetChatHistoryRequest),
        typeof(com.zenmerix.@async.ChatHistoryEntry),
        typeof(com.zenmerix.@async.ClientChatHistoryRequest),
        typeof(com.zenmerix.@async.PlayerTimeoutRequest),
        typeof(com.zenmerix.@async.ErrorRequest),
        typeof(com.zenmerix.@async.PlayerPresenceUpdateRequest),
        typeof(com.zenmerix.@async.GameOverRequest),
        typeof(com.zenmerix.@async.GameOutcomeRequest),
        typeof(com.zenmerix.@async.GameOutcomeConfirmationRequest),
        typeof(com.zenmerix.@async.GameAbortRequest),
        typeof(com.zenmerix.@async.GameAbortedRequest),
        typeof(com.zenmerix.@async.GameAbortedConfirmationRequest),
        typeof(com.zenmerix.@async.GameForfeitRequest),
        typeof(com.zenmerix.@async.GameForfeitedRequest),
        typeof(com.zenmerix.@async.WaitingMessagesRequest),
        typeof(com.zenmerix.@async.WhatsNewPussycatRequest),
        typeof(com.zenmerix.@async.GameStatusReportRequest),
        typeof(com.zenmerix.@async.AsyncBuddyListRequest),
        typeof(com.zenmerix.@async.AsyncBuddyListContentRequest),
        typeof(com.zenmerix.@async.AsyncBuddyPresencePartialUpdateRequest),
        typeof(com.zenmerix.@async.AsyncBuddyManagementRequest),
        typeof(com.zenmerix.@async.AsyncBuddyAddedRequest),
        typeof(com.zenmerix.@async.AsyncBuddyRemovedRequest),
        typeof(com.zenmerix.@async.SubscribePresenceServiceRequest),
        typeof(com.zenmerix.@async.UnsubscribePresenceServiceRequest),
        typeof(com.zenmerix.@async.RegisterPresenceRequest),
        typeof(com.zenmerix.@async.UnregisterPresenceRequest),
        typeof(com.zenmerix.@async.SwitchedToGameRequest),
        typeof(com.zenmerix.@async.EnterLobbyRequest),
        typeof(com.zenmerix.@async.LobbyEnteredRequest),
        typeof(com.zenmerix.@async.ExitLobbyRequest),
        typeof(com.zenmerix.@async.LobbyExitedRequest),
        typeof(com.zenmerix.@async.LobbyPlayerListRequest),
        typeof(com.zenmerix.@async.AskPlayerInfoRequest),
        typeof(com.zenmerix.@async.LobbyPlayerInfoRequest),
        typeof(com.zenmerix.@async.LobbyCreateGameRequest),
        typeof(com.zenmerix.@async.LobbyGameCreatedRequest),
        typeof(com.zenmerix.@async.LobbyGameListRequest),
        typeof(com.zenmerix.@async.GameList),
        typeof(com.zenmerix.@async.LobbyJoinGameRequest),
        typeof(com.zenmerix.@async.LobbyNewPlayerRequest),
        typeof(com.zenmerix.@async.LobbyJoinDeniedRequest),
        typeof(com.zenmerix.@async.LobbyLeaveGameRequest),
        typeof(com.zenmerix.@async.LobbyPlayerLeftGameRequest),
        typeof(com.zenmerix.@async.PlayerReplacedRequest),
        typeof(com.zenmerix.@async.LeaveSyncGameRequest),
        typeof(com.zenmerix.@async.ResumeSyncGameRequest),
        typeof(com.zenmerix.@async.AnswerInvitationRequest),
        typeof(com.zenmerix.@async.InvitationAnsweredRequest),
        typeof(com.zenmerix.@async.PauseClockRequest),
        typeof(com.zenmerix.@async.ClockPausedRequest),
        typeof(com.zenmerix.@async.ResumeClockRequest),
        typeof(com.zenmerix.@async.ClockResumedRequest),
        typeof(com.zenmerix.@async.GetClocksRequest),
        typeof(com.zenmerix.@async.ClocksStatusRequest),
        typeof(com.zenmerix.@async.AsyncIgnoreListRequest),
        typeof(com.zenmerix.@async.AsyncIgnoreListContentRequest),
        typeof(com.zenmerix.@async.AsyncIgnoreManagementRequest),
        typeof(com.zenmerix.@async.AsyncIgnoreAddedRequest),
        typeof(com.zenmerix.@async.AsyncIgnoreRemovedRequest),
        typeof(com.zenmerix.@async.UserDataUpdateRequiredRequest),
        typeof(com.zenmerix.@async.UpdateUserDataRequest),
        typeof(com.zenmerix.@async.UserDataUpdatedRequest),
        typeof(com.zenmerix.@async.SubscribeToObservableGameListRequest),
        typeof(com.zenmerix.@async.SubscribedToObservableGameListRequest),
        typeof(com.zenmerix.@async.ObservableGameListRequest),
        typeof(com.zenmerix.@async.StartObserveGameRequest),
        typeof(com.zenmerix.@async.StopObserveGameRequest),
        typeof(com.zenmerix.@async.GameObservedRequest),
        typeof(com.zenmerix.@async.GameNotification),
        typeof(com.zenmerix.@async.SmallPlayer),
        typeof(com.zenmerix.@async.GameDetails),
        typeof(com.zenmerix.@async.GameConfiguration),
        typeof(com.zenmerix.@async.GameClock),
        typeof(com.zenmerix.@async.InvitationDetails),
        typeof(com.zenmerix.@async.PlayerPregameData),
        typeof(com.zenmerix.@async.Message),
        typeof(com.zenmerix.@async.TableRequest),
        typeof(com.zenmerix.@async.ChatRequest),
        typeof(com.zenmerix.@async.AuthRequest),
        typeof(com.zenmerix.@async.DisconnectRequest),
        typeof(com.zenmerix.@async.TableListRequest),
        typeof(com.zenmerix.@async.LurkRequest),
        typeof(com.zenmerix.@async.PlayerInfoRequest),
        typeof(com.zenmerix.@async.FindInfoRequest),
        typeof(com.zenmerix.@async.StartGameRequest),
        typeof(com.zenmerix.@async.CompressedTableList),
        typeof(com.zenmerix.@async.CompressedTableListRequest),
        typeof(com.zenmerix.@async.BuddyListRequest),
        typeof(com.zenmerix.@async.YourTurnRequest),
        typeof(com.zenmerix.@async.OKRequest),
        typeof(com.zenmerix.@async.EndMatchRequest),
        typeof(com.zenmerix.@async.NewPlayerRequest),
        typeof(com.zenmerix.@async.LeaveGameRequest),
        typeof(com.zenmerix.@async.ChangeVisibilityRequest),
        typeof(com.zenmerix.@async.InitiateInvitationRequest),
        typeof(com.zenmerix.@async.InvitationRequest),
        typeof(com.zenmerix.@async.InvitationCancelledRequest),
        typeof(com.zenmerix.@async.InvitationDeniedRequest),
        typeof(com.zenmerix.@async.InvitationAcceptedRequest),
        typeof(com.zenmerix.@async.RematchAcceptRequest),
        typeof(com.zenmerix.@async.RematchAcceptedRequest),
        typeof(com.zenmerix.@async.RematchInvitationRequest),
        typeof(com.zenmerix.@async.UserAgentRequest),
        typeof(com.zenmerix.@async.LobbyContentRequest),
        typeof(com.zenmerix.@async.HotswapTableRequest),
        typeof(com.zenmerix.@async.KickRequest),
        typeof(com.zenmerix.@async.RefreshRightsRequest),
        typeof(com.zenmerix.@async.PlayerInfoChangedRequest),
        typeof(com.zenmerix.@async.PingRequest),
        typeof(com.zenmerix.@async.GameStatus),
        typeof(com.zenmerix.@async.ErrorCode),
        typeof(com.zenmerix.@async.PlayerSession),
        typeof(com.zenmerix.@async.PartnerToken),
        typeof(com.zenmerix.@async.Credentials),
        typeof(com.zenmerix.@async.Address),
        typeof(com.zenmerix.@async.EmbeddedPayload),
        typeof(com.zenmerix.@async.ContactList),
        typeof(com.zenmerix.@async.ContactLists),
        typeof(com.zenmerix.@async.SteamPlayer),
        typeof(RentaBex.WelviNor.Plugin.Domain.Players.IPlayerSeat),
        typeof(RentaBex.WelviNor.Plugin.Domain.Message.IMessage),
        typeof(RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase),
        typeof(RentaBex.WelviNor.Plugin.Domain.GameState.IEvent),
        typeof(RentaBex.WelviNor.Allalor.Domain.Message.MessageType),
        typeof(com.zenmerix.GameRankingInfo.RankingUpdateCondition),
        typeof(com.zenmerix.Achievement.Type),
        typeof(com.zenmerix.Achievement.Unicity),
        typeof(com.zenmerix.Achievement.Status),
        typeof(com.zenmerix.AccessRights.Right),
        typeof(com.zenmerix.game.push.Devices.Type),
        typeof(com.zenmerix.@async.AutomatchGameData.OnlineFeature),
        typeof(com.zenmerix.@async.AutomatchGameData.Requirement),
        typeof(com.zenmerix.@async.AutomatchGameData.Property),
        typeof(com.zenmerix.@async.StatusReport.PlayerClock),
        typeof(com.zenmerix.@async.AsyncAuthRequest.UserAgent),
        typeof(com.zenmerix.@async.AsyncConnectionErrorRequest.ConnectionError),
        typeof(com.zenmerix.@async.PlayerTimeoutRequest.PlayerStatus),
        typeof(com.zenmerix.@async.WaitingMessagesRequest.GameMessages),
        typeof(com.zenmerix.@async.AsyncBuddyManagementRequest.Operation),
        typeof(com.zenmerix.@async.LobbyJoinDeniedRequest.JoinError),
        typeof(com.zenmerix.@async.AsyncIgnoreManagementRequest.Operation),
        typeof(com.zenmerix.@async.GameObservedRequest.Status),
        typeof(com.zenmerix.@async.GameNotification.Event),
        typeof(com.zenmerix.@async.GameConfiguration.GameMode),
        typeof(com.zenmerix.@async.GameConfiguration.Observers),
        typeof(com.zenmerix.@async.InvitationDetails.Confirmation),
        typeof(com.zenmerix.@async.TableRequest.Type),
        typeof(com.zenmerix.@async.TableRequest.GameDetail),
        typeof(com.zenmerix.@async.BuddyListRequest.Action),
        typeof(com.zenmerix.@async.BuddyListRequest.Kind),
        typeof(com.zenmerix.@async.AutomatchGameData.Value),
        typeof(com.zenmerix.@async.AutomatchGameData.Requirement.Function),
        typeof(com.zenmerix.@async.AutomatchGameData.Requirement.Type)
    };

    /// <summary>
    /// The Deserialize switch reads these enums, but the Serialize switch never keys them. They sit
    /// after Types in All, so the first of them has index Types.Length there. GetKeyImpl searches
    /// Types alone, so it gives each of them -1.
    /// </summary>
    private static readonly Type[] DeserializeOnly =
    {
        typeof(com.zenmerix.@async.AsyncAuthRequest.ResponseStatus),
        typeof(com.zenmerix.@async.AsyncDeviceUnlinkedRequest.ResponseStatus),
        typeof(com.zenmerix.@async.WhatsNewPussycatRequest.ResponseStatus),
        typeof(com.zenmerix.@async.LobbyExitedRequest.ExitReason),
        typeof(com.zenmerix.@async.LobbyJoinDeniedRequest.Reason),
        typeof(com.zenmerix.lobby.PlayerLeftReason),
        typeof(com.zenmerix.@async.PlayerReplacedRequest.ReplacementReason),
        typeof(com.zenmerix.@async.InvitationAnsweredRequest.ERROR),
        typeof(com.zenmerix.@async.ClockResumedRequest.ERROR),
        typeof(com.zenmerix.@async.LobbyNewPlayerRequest.Reason),
        typeof(com.zenmerix.@async.PlayerSession.CustLvl1Prefetch),
        typeof(com.zenmerix.@async.IdManager.Domain),
        typeof(com.zenmerix.@async.SmallPlayer.Status),
        typeof(com.zenmerix.@async.GameDetails.Status)
    };

    /// <summary>
    /// Static initializers run in the order written, so All is built only after both arrays exist.
    /// Concat copies Types first, which keeps every type of Types at the same index in All as in
    /// Types.
    /// </summary>
    private static readonly Type[] All = Concat(Types, DeserializeOnly);
    /// <summary>
    /// This is built from All, so this line has to stay below it. The runtime model therefore knows
    /// the deserialize-only enums too, under keys that continue after those of Types.
    /// </summary>
    private static readonly RuntimeTypeModel Runtime = BuildRuntime();
    /// <summary>
    /// Hook reads Runtime, so these two delegates must stay below it; moved above, they would be
    /// bound while Runtime is still null. Both are created once, when the class is first used, and
    /// every Write and Read call shares them.
    /// </summary>
    private static readonly Action<int, object, ProtoWriter> RuntimeWrite = Hook<Action<int, object, ProtoWriter>>(typeof(ProtoWriter));
    /// <summary>
    /// This is the same binding for reading: the delegate takes the key, an object and the reader,
    /// and returns the object read.
    /// </summary>
    private static readonly Func<int, object, ProtoReader, object> RuntimeRead = Hook<Func<int, object, ProtoReader, object>>(typeof(ProtoReader));

    /// <summary>
    /// The precompiled model is keyed by position in Types: DistantPlayerSeat is 0, Message is 3
    /// and VersionEvent is 10. A type not listed in Types, including every deserialize-only enum,
    /// gets -1 from Array.IndexOf.
    /// </summary>
    protected override int GetKeyImpl(Type type)
    {
        // Each lookup is a linear search over the array. The order is what ties each type to its
        // switch case, so reordering, inserting or removing an entry shifts the keys of every
        // entry after it.
        return Array.IndexOf(Types, type);
    }

    /// <summary>
    /// The key comes from the static type T, not from the value's runtime type, so a subclass
    /// passed as its base is written under the base's key. A T listed in neither array gives -1,
    /// which goes to the runtime model unchanged.
    /// </summary>
    private static void Write<T>(T value, ProtoWriter dest)
    {
        // The index is taken in All, which equals GetKeyImpl's key for any type of Types; for
        // example, Write<VersionEvent> passes key 10 and Write<Message> passes key 3.
        RuntimeWrite(Array.IndexOf(All, typeof(T)), value, dest);
    }

    /// <summary>
    /// The key, value and reader go to the runtime model, and the object it returns is cast back to
    /// T. Indexing All rather than Types is what lets the deserialize-only enums reach the model,
    /// under keys from Types.Length upwards.
    /// </summary>
    private static T Read<T>(T value, ProtoReader source)
    {
        return (T)RuntimeRead(Array.IndexOf(All, typeof(T)), value, source);
    }

    /// <summary>
    /// This is a plain array join: the result holds first's elements at their own indices, then
    /// second's starting at first.Length. An empty array on either side leaves the other one
    /// unchanged in place.
    /// </summary>
    private static Type[] Concat(Type[] first, Type[] second)
    {
        Type[] all = new Type[first.Length + second.Length];
        first.CopyTo(all, 0);
        // Offsetting by first.Length puts the second array's types after the last key of the first
        // instead of overwriting them.
        second.CopyTo(all, first.Length);
        return all;
    }

    // Types are added in key order, so the runtime model gives each the key it has here; the
    // interface members of the game state and messages get their implementations as subtypes.
    private static RuntimeTypeModel BuildRuntime()
    {
        // The model starts empty, so the first type added, DistantPlayerSeat, takes key 0, and
        // nothing registered in RuntimeTypeModel.Default can shift the numbering.
        RuntimeTypeModel model = RuntimeTypeModel.Create();
        // With this off, the model doesn't add on its own a type that it meets outside All. Such a
        // type would get a key past the end of All, which neither array knows.
        model.AutoAddMissingTypes = false;
        // The loop runs in All's order. It must run before the subtype setup below, which looks
        // the interfaces up in the model.
        foreach (Type type in All)
        {
            // Passing true lets protobuf-net apply its default behaviour, reading the
            // ProtoContract and ProtoMember attributes, such as the four numbered members of
            // DistantPlayerSeat.
            model.Add(type, true);
        }
        // Subtype numbers are field numbers inside an IEvent message and go on the wire, so each
        // must stay with its event. An event read through IEvent comes back as the class whose
        // number it carries; for example, 7 gives a VersionEvent, with Number and PlayerLocalID as
        // fields 1 and 2 within it.
        model[typeof(RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)]
            .AddSubType(1, typeof(TakeBackMeepleEvent)).AddSubType(2, typeof(PickedColorEvent))
            .AddSubType(3, typeof(StartGameEvent)).AddSubType(4, typeof(NextPlayerEvent))
            .AddSubType(5, typeof(PlaceTileEvent)).AddSubType(6, typeof(PlaceMeepleEvent))
            .AddSubType(7, typeof(VersionEvent));
        // Numbering restarts at 1 here because these are fields of the IPlayerSeat message, not of
        // IEvent. A DistantPlayerSeat held as an IPlayerSeat is written inside field 1.
        model[typeof(IPlayerSeat)]
            .AddSubType(1, typeof(DistantPlayerSeat)).AddSubType(2, typeof(LocalPlayerSeat))
            .AddSubType(3, typeof(RobotPlayerSeat));
        // IMessage declares no members, so field 1 is free for its only implementation, the
        // Message that carries a GameStateBase and a MessageType.
        model[typeof(RentaBex.WelviNor.Plugin.Domain.Message.IMessage)]
            .AddSubType(1, typeof(RentaBex.WelviNor.Allalor.Domain.Message.Message));
        // The model is returned with all types and subtypes in place, before either delegate is
        // bound to it.
        return model;
    }

    // TypeModel's key-based Serialize/Deserialize are protected; its public ProtoWriter/ProtoReader
    // overloads work at the root only, so the runtime model's own hooks are bound once.
    private static TDelegate Hook<TDelegate>(Type io) where TDelegate : Delegate
    {
        // The method name is picked from the I/O type: ProtoWriter binds the serializer and
        // anything else binds the deserializer, so only these two types are meant to be passed.
        string name = io == typeof(ProtoWriter) ? "Serialize" : "Deserialize";
        // The lookup matches the exact parameter list (int, object, writer or reader) on
        // TypeModel's non-public instance methods. If no such method exists, method is null and
        // CreateDelegate throws; that surfaces from the static initializer as a
        // TypeInitializationException on the first use of the class.
        MethodInfo method = typeof(TypeModel).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(int), typeof(object), io }, null);
        // The delegate is closed over Runtime, so each call runs with Runtime as the model
        // instance, and no further reflection happens after this point.
        return (TDelegate)Delegate.CreateDelegate(typeof(TDelegate), Runtime, method);
    }
}
