/*
 * Game event: the game starts with its first player, expansions, options, tile order and players.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.GameState.Events
{
    /// <summary>
    /// Player details travel as parallel lists; nothing here makes them the same length.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class StartGameEvent : IEvent
    {
        public StartGameEvent(int firstPlayerLocalId, int expansion, int option, List<int> tileList, List<int> playerLocalId, List<int> playerWWWId, List<int> playerType, List<string> playerName, List<int> playerOrder)
        {
            // The single first-player id is PlayerLocalID; the list PlayerLocalId differs only in
            // case.
            PlayerLocalID = firstPlayerLocalId;
            Expansion = expansion;
            Option = option;
            // The constructor stores the caller's lists directly, so a null argument replaces the
            // empty default.
            TileList = tileList;
            PlayerLocalId = playerLocalId;
            PlayerWWWId = playerWWWId;
            PlayerType = playerType;
            PlayerName = playerName;
            PlayerOrder = playerOrder;
        }

        public StartGameEvent()
        {
        }

        [ProtoMember(1)]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2)]
        public int Expansion { get; set; }

        [ProtoMember(3)]
        public int Option { get; set; }

        /// <summary>
        /// Each list starts empty, so a list missing from the data reads as empty rather than null.
        /// </summary>
        [ProtoMember(4)]
        public List<int> TileList { get; set; } = new List<int>();

        [ProtoMember(5)]
        public List<int> PlayerLocalId { get; set; } = new List<int>();

        [ProtoMember(6)]
        public List<int> PlayerWWWId { get; set; } = new List<int>();

        [ProtoMember(7)]
        public List<int> PlayerType { get; set; } = new List<int>();

        [ProtoMember(8)]
        public List<string> PlayerName { get; set; } = new List<string>();

        [ProtoMember(9)]
        public List<int> PlayerOrder { get; set; } = new List<int>();
    }
}
