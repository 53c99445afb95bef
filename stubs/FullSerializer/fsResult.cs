// Stand-in for FullSerializer: fsResult, the outcome of a (de)serialization with its messages.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>
    /// There is no Warn or HasWarnings here, unlike the library; messages come only from Fail and +
    /// keeps any failure, so only failed results carry messages, and default(fsResult) counts as
    /// Failed.
    /// </summary>
    public struct fsResult
    {
        public static readonly fsResult Success = new fsResult { _success = true };

        private bool _success;
        private List<string> _messages;

        public static fsResult Fail(string warning)
        {
            return new fsResult { _success = false, _messages = new List<string> { warning } };
        }

        public static fsResult operator +(fsResult a, fsResult b)
        {
            List<string> messages = new List<string>();
            if (a._messages != null) messages.AddRange(a._messages);
            if (b._messages != null) messages.AddRange(b._messages);
            return new fsResult { _success = a._success && b._success, _messages = messages };
        }

        public bool Failed
        {
            get { return !_success; }
        }

        public bool Succeeded
        {
            get { return _success; }
        }

        public IEnumerable<string> RawMessages
        {
            get { return _messages ?? new List<string>(); }
        }

        public string FormattedMessages
        {
            get { return string.Join(",\n", RawMessages); }
        }

        public fsResult AssertSuccess()
        {
            if (Failed)
            {
                throw new Exception(FormattedMessages);
            }
            return this;
        }
    }
}
