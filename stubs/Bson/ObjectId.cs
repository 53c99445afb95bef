// Stand-in for the BSON library's org.bson.types.ObjectId: 12 bytes made of time, machine and counter, shown as hex.
using System;
using System.Diagnostics;
using System.Threading;

namespace org.bson.types
{
    /// <summary>
    /// There is no constructor from a hex string and no ordering here, unlike the BSON library's
    /// ObjectId; ids come only from GenerateNewId or from three given ints.
    /// </summary>
    public class ObjectId
    {
        private static readonly int s_machine = (Environment.MachineName.GetHashCode() & 0xFFFFFF) << 8 | (Process.GetCurrentProcess().Id & 0xFF);
        private static int s_counter = new Random().Next();

        public int _time;
        public int _machine;
        public int _inc;

        public ObjectId()
        {
        }

        public ObjectId(int time, int machine, int inc)
        {
            _time = time;
            _machine = machine;
            _inc = inc;
        }

        public static ObjectId GenerateNewId()
        {
            int time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return new ObjectId(time, s_machine, Interlocked.Increment(ref s_counter));
        }

        public override string ToString()
        {
            return _time.ToString("x8") + _machine.ToString("x8") + _inc.ToString("x8");
        }

        public override bool Equals(object obj)
        {
            ObjectId other = obj as ObjectId;
            return other != null && other._time == _time && other._machine == _machine && other._inc == _inc;
        }

        public override int GetHashCode()
        {
            return _time ^ _machine ^ _inc;
        }
    }
}
