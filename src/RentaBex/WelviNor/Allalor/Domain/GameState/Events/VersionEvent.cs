/*
 * Game event: the version of the event rules the game was started with.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.GameState.Events
{
    [Serializable]
    [ProtoContract]
    public class VersionEvent : IEvent
    {
        public VersionEvent(int number)
        {
            Number = number;
        }

        public VersionEvent()
        {
        }

        [ProtoMember(1)]
        public int Number { get; set; }

        [ProtoMember(2)]
        public int PlayerLocalID { get; set; }
    }
}
