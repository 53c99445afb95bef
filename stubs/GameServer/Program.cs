// Stand-in for the online game server: the TCP listener, the client's framing (4-byte big-endian length, then a
// protobuf Packet holding a Message, written with SoldeLix) and the dispatch of each message to its handler.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.zenmerix.@async;

namespace GameServer
{
    public sealed class Conn
    {
        public readonly TcpClient Client;
        public readonly NetworkStream Stream;
        public Account Account;
        public bool InLobby;
        public long CurrentGame;
        public bool StatsSubscribed;
        public bool PresenceSubscribed;
        public readonly System.Collections.Generic.HashSet<int> Watched = new System.Collections.Generic.HashSet<int>();

        public Conn(TcpClient client)
        {
            Client = client;
            Stream = client.GetStream();
        }

        public void Send(int number, Message message)
        {
            message.request_number = number;
            byte[] body;
            using (var stream = new MemoryStream())
            {
                Server.Model.Serialize(stream, new Packet { payload = message });
                body = stream.ToArray();
            }
            var frame = new byte[body.Length + 4];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Array.Copy(body, 0, frame, 4, body.Length);
            lock (this)
            {
                try
                {
                    Stream.Write(frame, 0, frame.Length);
                }
                catch (Exception)
                {
                    Client.Close();
                }
            }
        }

        public void Close()
        {
            Client.Close();
        }
    }

    public static partial class Server
    {
        public static readonly SoldeLix Model = new SoldeLix();
        public static readonly object Gate = new object();

        public static void Main(string[] args)
        {
            int port = 9933;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--block" && i + 1 < args.Length)
                {
                    BlockedWords.AddRange(args[++i].Split(',', StringSplitOptions.RemoveEmptyEntries));
                }
                else if (int.TryParse(args[i], out int p))
                {
                    port = p;
                }
            }
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + Start(port));
            Thread.Sleep(Timeout.Infinite);
        }

        private static System.Threading.Timer s_Clocks;

        // Listens on 127.0.0.1 (port 0: a free one) and serves each client on a thread of its own; returns the port.
        public static int Start(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            s_Clocks = s_Clocks ?? new System.Threading.Timer(_ => { lock (Gate) { CheckClocks(); } }, null, 1000, 1000);
            new Thread(() =>
            {
                while (true)
                {
                    var conn = new Conn(listener.AcceptTcpClient());
                    new Thread(() => Serve(conn)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private static void Serve(Conn conn)
        {
            try
            {
                var size = new byte[4];
                while (ReadExactly(conn.Stream, size))
                {
                    int length = (size[0] << 24) | (size[1] << 16) | (size[2] << 8) | size[3];
                    var body = new byte[length];
                    if (!ReadExactly(conn.Stream, body))
                    {
                        break;
                    }
                    var packet = (Packet)Model.Deserialize(new MemoryStream(body), null, typeof(Packet));
                    if (packet == null || packet.payload == null)
                    {
                        continue;
                    }
                    bool keep;
                    lock (Gate)
                    {
                        keep = Handle(conn, packet.payload);
                    }
                    if (!keep)
                    {
                        break;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is ProtoBuf.ProtoException)
            {
            }
            conn.Close();
            lock (Gate)
            {
                Dropped(conn);
            }
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        // Returns false when the connection is to be closed.
        private static bool Handle(Conn conn, Message m)
        {
            if (m.async_auth_request != null)
            {
                SignIn(conn, m.async_auth_request);
                return true;
            }
            if (m.async_disconnect_request != null)
            {
                return false;
            }
            if (m.ping_request != null)
            {
                return true;
            }
            if (conn.Account == null)
            {
                conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.UNKNOWN_PLAYER, msg = "not signed in" } });
                return true;
            }
            if (!HandleAccount(conn, m) && !HandleLobby(conn, m) && !HandleGame(conn, m))
            {
                conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.BAD_REQUEST, msg = "unhandled request " + m.request_number } });
            }
            return true;
        }
    }
}
