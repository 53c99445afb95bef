// Stand-in for FullSerializer: fsData, one JSON value (null, bool, long, double, string, dictionary or list).
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>
    /// Unlike the library's fsData, there is no Type property, no CreateDictionary or CreateList
    /// and no value equality, so two fsData compare by reference.
    /// </summary>
    public sealed class fsData
    {
        public static readonly fsData Null = new fsData();
        public static readonly fsData True = new fsData(true);
        public static readonly fsData False = new fsData(false);

        private readonly object _value;

        public fsData() { }
        public fsData(bool boolean) { _value = boolean; }
        public fsData(long i64) { _value = i64; }
        public fsData(double f) { _value = f; }
        public fsData(string str) { _value = str; }
        public fsData(Dictionary<string, fsData> dict) { _value = dict; }
        public fsData(List<fsData> list) { _value = list; }

        public bool IsNull { get { return _value == null; } }
        public bool IsBool { get { return _value is bool; } }
        public bool IsInt64 { get { return _value is long; } }
        public bool IsDouble { get { return _value is double; } }
        public bool IsString { get { return _value is string; } }
        public bool IsDictionary { get { return _value is Dictionary<string, fsData>; } }
        public bool IsList { get { return _value is List<fsData>; } }

        public bool AsBool { get { return (bool)_value; } }
        public long AsInt64 { get { return (long)_value; } }
        public double AsDouble { get { return (double)_value; } }
        public string AsString { get { return (string)_value; } }
        public Dictionary<string, fsData> AsDictionary { get { return (Dictionary<string, fsData>)_value; } }
        public List<fsData> AsList { get { return (List<fsData>)_value; } }

        public override string ToString()
        {
            return fsJsonPrinter.CompressedJson(this);
        }
    }
}
