/*
 * Formats dispatch and delivery events into text lines. While recording, it stores each line in a
 * list; when real-time logging is on, it also writes each line to the Unity log. The two modes can
 * run together. PrintEntries writes every stored line in one log message, and every line carries
 * the InstanceName prefix.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Used for debugging purposes.
    /// </summary>
    public class DispatcherRecorder : MonoBehaviour
    {
        /// <summary>
        /// Defaults to true, so every tracked event is logged even if recording never starts.
        /// </summary>
        [SerializeField]
        private bool m_IsRealTimeLog = true;

        private readonly List<string> m_RecordedEntries = new List<string>();

        public string InstanceName { private get; set; }

        public bool IsRecording
        {
            get;
            private set;
        }


        public void StartRecording()
        {
            IsRecording = true;
            // Starting a recording discards earlier entries; StopRecording keeps them for
            // PrintEntries.
            m_RecordedEntries.Clear();
        }

        public void StopRecording()
        {
            IsRecording = false;
        }

        public void TrackDispatch(Dispatch aDispatch)
        {
            // Returns before any string formatting when neither mode would use the message.
            if (!IsRecording && !m_IsRealTimeLog)
                return;

            // Any dispatch type other than COMMAND is labelled as a report.
            string dispatchType = (aDispatch.DispatchType == EDispatchType.COMMAND) ? "command" : "report";
            string message = string.Format("Dispatching {0} '{1}'", dispatchType, aDispatch.DispatchId);
            if (IsRecording)
            {
                AddEntry(message);
            }

            if (m_IsRealTimeLog)
            {
                Print(message);
            }
        }

        public void TrackTarget(ICommandDispatchListener aCommandTarget, Dispatch aDispatch)
        {
            if (!IsRecording && !m_IsRealTimeLog)
                return;

            // The listener appears through its ToString output.
            string message = string.Format("Receiving command '{0}': {1}", aDispatch.DispatchId, aCommandTarget);
            if (IsRecording)
            {
                AddEntry(message);
            }

            if (m_IsRealTimeLog)
            {
                Print(message);
            }
        }

        public void TrackTarget(IReportDispatchListener aReportTarget, Dispatch aDispatch)
        {
            if (!IsRecording && !m_IsRealTimeLog)
                return;

            string message = string.Format("Receiving report '{0}': {1}", aDispatch.DispatchId, aReportTarget);
            if (IsRecording)
            {
                AddEntry(message);
            }

            if (m_IsRealTimeLog)
            {
                Print(message);
            }
        }

        public void PrintEntries()
        {
            // With no entries, this still logs one empty message.
            var builder = new StringBuilder();

            for (int i = 0, count = m_RecordedEntries.Count; i < count; i++)
            {
                builder.AppendLine(m_RecordedEntries[i]);
            }

            Debug.Log(builder.ToString());
        }


        private void AddEntry(string aMessage)
        {
            // InstanceName is read when each entry is made, so lines keep the name that was set at
            // that moment.
            string entry = string.Format("[Dispatcher {0}] {1}", InstanceName, aMessage);
            m_RecordedEntries.Add(entry);
        }

        private void Print(string aMessage)
        {
            // Callers already check the flag; this repeats the check for any other caller.
            if (!m_IsRealTimeLog)
                return;

            string message = string.Format("[Dispatcher {0}] {1}", InstanceName, aMessage);
            Debug.Log(message);
        }
    }
}
