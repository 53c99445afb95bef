using System;
using System.IO;
using Host;

namespace Tests
{
    /// <summary>The program booted through the host on a data folder of its own, shut down and removed after the test.</summary>
    public abstract class BootedHost : IDisposable
    {
        protected readonly string m_Data;
        protected GameHost m_Host;
        private readonly float m_AfterCommand;

        protected BootedHost(string name, float afterCommand = 2f)
        {
            m_Data = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            m_AfterCommand = afterCommand;
            Boot();
        }

        // A new start of the program on the same data folder.
        protected void Boot()
        {
            m_Host?.Shutdown();
            m_Host = new GameHost(m_Data);
            m_Host.Start();
            m_Host.RunFor(5f);
        }

        public void Dispose()
        {
            m_Host.Shutdown();
            Directory.Delete(m_Data, true);
        }

        // Runs a typed command and lets the game answer it.
        protected string Do(string command)
        {
            string r = m_Host.Command(command);
            m_Host.RunFor(m_AfterCommand);
            return r;
        }
    }
}
