using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Host
{
    /// <summary>The start: plays the engine's part for the game.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = GameHost.DefaultDataFolder;
            for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--data") data = args[i + 1];

            GameHost host = new GameHost(data) { RealTime = true };
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true };
            reader.Start();

            host.Start();
            while (!host.Quitting)
            {
                string command;
                if (commands.TryTake(out command))
                {
                    string output = host.Command(command);
                    if (output.Length > 0) Console.WriteLine(output);
                }
                else host.Frame();
            }
            host.Shutdown();
            return 0;
        }
    }
}
