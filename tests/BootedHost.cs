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

        // A new start of the program on the same data folder; unless aFirstRun, as a returning player's (see StartPastFirstRun).
        protected void Boot(bool aFirstRun = false)
        {
            m_Host?.Shutdown();
            m_Host = new GameHost(m_Data);
            if (aFirstRun) m_Host.Start();
            else StartPastFirstRun(m_Host);
            m_Host.RunFor(5f);
        }

        /// <summary>Starts the program with its first run marked done (as the first-run popup's showing marks it) before the menu
        /// opens, so that the boot lands on the menu with no first-run popup.</summary>
        public static void StartPastFirstRun(GameHost host)
        {
            host.Start();
            for (int i = 0; i < 60 && !MonoSingleton<IglooSaveGameManager>.IsInstantiated; i++) host.Frame();
            IglooSaveGameManager.Instance.SaveFTUE(true);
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
