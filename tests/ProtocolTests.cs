/*
 * Checks that network messages, and the game state they carry, survive a round trip through
 * SoldeLix. Bytes serializes an object and Back reads it back as a requested type. RoundTrip wraps
 * a message in a Packet, decodes it and serializes the result again, so any field dropped or
 * changed on read shows as a byte mismatch. NewState builds a state whose events and seats are
 * held through interfaces, and AssertSameState checks that their concrete types and values come
 * back. A second test fixes the exact bytes of one small message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.zenmerix;
using com.zenmerix.async;
using ProtoBuf;
using ProtoBuf.Meta;
using RentaBex.WelviNor.Allalor.Domain.GameState.Events;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using Xunit;
using AsyncMessage = com.zenmerix.async.Message;

namespace Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Serializes into a new in-memory stream and returns all of its contents, so two equal
        /// arrays mean SoldeLix produced identical output.
        /// </summary>
        private static byte[] Bytes(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new SoldeLix().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads from a stream over the bytes, with null as the second argument and T as the
        /// requested type. The result is then cast to T, so an object of another type throws
        /// InvalidCastException.
        /// </summary>
        private static T Back<T>(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return (T)new SoldeLix().Deserialize(stream, null, typeof(T));
            }
        }

        /// <summary>
        /// The decoded packet is returned so callers can assert on the fields of the specific
        /// request it carries.
        /// </summary>
        private static Packet RoundTrip(AsyncMessage payload)
        {
            byte[] bytes = Bytes(new Packet { payload = payload });
            Packet back = Back<Packet>(bytes);
            Assert.Equal(bytes, Bytes(back));
            Assert.Equal(payload.request_number, back.payload.request_number);
            return back;
        }

        /// <summary>
        /// w_w_w_id is id plus 1000 (id 2 gives 1002). rank_score has a fractional part so that
        /// float values are checked beyond whole numbers.
        /// </summary>
        private static Player NewPlayer(int id, string name)
        {
            return new Player { id = id, w_w_w_id = 1000 + id, name = name, karma = 80, rank_score = 1500.5f, avatar = new Avatar { image = "a.png" } };
        }

        /// <summary>
        /// Events are held as IEvent and seats as IPlayerSeat, covering seven event classes and
        /// three seat classes, so a round trip passes only if each concrete class is restored. With
        /// VersionEvent at index 0, StartGameEvent sits at index 1 and PlaceMeepleEvent at index 4,
        /// which the first test indexes directly.
        /// </summary>
        private static GameStateBase NewState()
        {
            GameStateBase state = new GameStateBase
            {
                NextPlayers = new List<int> { 2 },
                Events = new List<IEvent>
                {
                    new VersionEvent(3),
                    new StartGameEvent(1, 5, 2, new List<int> { 7, 8 }, new List<int> { 1, 2, 3 }, new List<int> { 1001, 1002, 1003 }, new List<int> { 0, 1, 2 }, new List<string> { "Ann", "Bob", "Bot" }, new List<int> { 1, 2, 3 }),
                    new PickedColorEvent(1, 4),
                    new PlaceTileEvent(1, 1, -2, 3, 90),
                    new PlaceMeepleEvent(1, 1, 0.25f, 0.75f, 2),
                    new TakeBackMeepleEvent(2, 1, 17, 2),
                    new NextPlayerEvent(2, 1),
                },
                PlayerSeats = new List<IPlayerSeat>
                {
                    new LocalPlayerSeat(NewPlayer(1, "Ann")),
                    new DistantPlayerSeat(NewPlayer(2, "Bob"), true),
                    new RobotPlayerSeat(NewPlayer(3, "Bot")),
                },
            };
            return state;
        }

        /// <summary>
        /// Lists are compared element by element in order. The type and PlayerLocalID checks give
        /// readable failures, and the final byte comparison catches any other field that differs.
        /// </summary>
        private static void AssertSameState(GameStateBase expected, GameStateBase actual)
        {
            Assert.Equal(expected.NextPlayers, actual.NextPlayers);
            Assert.Equal(expected.Events.ConvertAll(e => e.GetType()), actual.Events.ConvertAll(e => e.GetType()));
            Assert.Equal(expected.Events.ConvertAll(e => e.PlayerLocalID), actual.Events.ConvertAll(e => e.PlayerLocalID));
            Assert.Equal(expected.PlayerSeats.ConvertAll(s => s.GetType()), actual.PlayerSeats.ConvertAll(s => s.GetType()));
            Assert.Equal(expected.PlayerSeats.ConvertAll(s => s.VelsaVikPlayer.name), actual.PlayerSeats.ConvertAll(s => s.VelsaVikPlayer.name));
            Assert.Equal(Bytes(expected), Bytes(actual));
        }

        [Fact]
        public void PacketsRoundTripThroughSoldeLix()
        {
            // The request nests a session, and a device that has an enum type and a byte-array
            // token.
            AsyncAuthRequest auth = new AsyncAuthRequest { name = "ann", pass = "md5", game_type = "game", session = new Session { id = "s1" }, device = new com.zenmerix.game.push.DeviceType { type = com.zenmerix.game.push.Devices.Type.APNS, token = new byte[] { 1, 2, 3 } } };
            Packet back = RoundTrip(new AsyncMessage { request_number = 400, async_auth_request = auth });
            Assert.Equal("ann", back.payload.async_auth_request.name);
            Assert.Equal("s1", back.payload.async_auth_request.session.id);
            Assert.Equal(com.zenmerix.game.push.Devices.Type.APNS, back.payload.async_auth_request.device.type);

            GameStateBase state = NewState();
            // next_state holds the serialized state as raw bytes, so decoding takes two steps:
            // first the packet, then these bytes through Back<GameStateBase>.
            CommitActionRequest commit = new CommitActionRequest { game_id = 42, player_id = 1, next_state = Bytes(state) };
            commit.next_player_ids.Add(2);
            back = RoundTrip(new AsyncMessage { request_number = 501, commit_action_request = commit });
            Assert.Equal(new List<int> { 2 }, back.payload.commit_action_request.next_player_ids);
            GameStateBase committed = Back<GameStateBase>(back.payload.commit_action_request.next_state);
            AssertSameState(state, committed);
            // Index 1 is StartGameEvent and index 4 is PlaceMeepleEvent. Y was built as 0.75f, and
            // the seat at index 1 was created with true.
            Assert.Equal(new List<string> { "Ann", "Bob", "Bot" }, ((StartGameEvent)committed.Events[1]).PlayerName);
            Assert.Equal(0.75f, ((PlaceMeepleEvent)committed.Events[4]).Y);
            Assert.True(((DistantPlayerSeat)committed.PlayerSeats[1]).Online);

            // The same state bytes go into a second message kind, this time together with a list
            // of full Player records.
            ActionRequiredRequest required = new ActionRequiredRequest { game_id = 42, state = Bytes(state) };
            required.players.AddRange(new[] { NewPlayer(1, "Ann"), NewPlayer(2, "Bob") });
            required.next_player_ids.Add(2);
            back = RoundTrip(new AsyncMessage { request_number = 500, action_required_request = required });
            Assert.Equal("Bob", back.payload.action_required_request.players[1].name);
            Assert.Equal(1500.5f, back.payload.action_required_request.players[0].rank_score);

            ClientChatRequest chat = new ClientChatRequest { sender = NewPlayer(2, "Bob"), text = "hello", game_id = 42 };
            back = RoundTrip(new AsyncMessage { request_number = 525, client_chat_request = chat });
            Assert.Equal("hello", back.payload.client_chat_request.text);
            Assert.Equal("Bob", back.payload.client_chat_request.sender.name);
        }

        [Fact]
        public void MessageWithRequestNumberAndPingIsTheSixBytesOfItsComment()
        {
            // The whole encoding is compared against a fixed six-byte array, so a change in field
            // numbers, field order or value encoding fails the test. The array is then decoded to
            // check that the empty ping request comes back non-null.
            byte[] bytes = Bytes(new AsyncMessage { request_number = 300, id = 0, ping_request = new PingRequest() });

            Assert.Equal(new byte[] { 0x08, 0xAC, 0x02, 0xCA, 0x30, 0x00 }, bytes);
            Assert.NotNull(Back<AsyncMessage>(bytes).ping_request);
        }
    }
}
