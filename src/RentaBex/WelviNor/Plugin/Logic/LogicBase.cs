/*
 * Abstract base giving logic classes the shared server connection and persistence plus logging
 * settings; the constructor turns logging on without timestamps and leaves LogName unset.
 */
using RentaBex.WelviNor.Plugin.Manager.Persistence;

namespace RentaBex.WelviNor.Plugin.Logic
{
    public abstract class LogicBase : ILogic
    {
        public LogicBase(Network.ServerConnection serverConnection, Persistence persistence)
        {
            ServerConnection = serverConnection;
            Persistence = persistence;

            LogEnabled = true;
            LogWithTime = false;
        }

        public Persistence Persistence { get; set; }

        public Network.ServerConnection ServerConnection { get; set; }

        public bool LogEnabled { get; set; }
        public bool LogWithTime { get; set; }
        public string LogName { get; set; }
    }
}
