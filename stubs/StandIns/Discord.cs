// Stand-in for the Discord client's local RPC socket (discord-ipc-0 in $XDG_RUNTIME_DIR): it answers
// the handshake with READY, records each SET_ACTIVITY and notices when a connection closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIns
{
    public class Discord : IDisposable
    {
        private const int Handshake = 0, Frame = 1, Close = 2;
        private readonly string path;
        private NamedPipeServerStream waiting;
        private bool stopped;

        public class Connection
        {
            public string ClientId;
            public readonly List<JToken> Activities = new List<JToken>();
            public bool Closed;
        }

        public List<Connection> Connections { get; } = new List<Connection>();

        public Discord(string path)
        {
            this.path = path;
            File.Delete(path);
            Task.Run(AcceptAsync);
        }

        private async Task AcceptAsync()
        {
            while (!stopped)
            {
                waiting = new NamedPipeServerStream(path, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try { await waiting.WaitForConnectionAsync(); }
                catch (Exception) { return; }
                var pipe = waiting;
                _ = Task.Run(() => Serve(pipe));
            }
        }

        private void Serve(Stream pipe)
        {
            var connection = new Connection();
            lock (Connections) Connections.Add(connection);
            using (pipe)
            {
                try
                {
                    byte[] header;
                    while ((header = Read(pipe, 8)) != null)
                    {
                        int op = BitConverter.ToInt32(header, 0);
                        var payload = JObject.Parse(Encoding.UTF8.GetString(Read(pipe, BitConverter.ToInt32(header, 4))));
                        // Any client id is taken and READY comes back at once, and frames with
                        // another cmd get no reply, unlike Discord, which checks the application
                        // id and answers every command with its nonce.
                        if (op == Handshake)
                        {
                            connection.ClientId = (string)payload["client_id"];
                            Console.WriteLine("[discord] handshake from application " + connection.ClientId);
                            Send(pipe, Frame, new
                            {
                                cmd = "DISPATCH",
                                evt = "READY",
                                data = new
                                {
                                    v = 1,
                                    config = new { cdn_host = "cdn.discordapp.com", api_endpoint = "//discord.com/api", environment = "production" },
                                    user = new { id = "1", username = Environment.UserName, discriminator = "0" }
                                }
                            });
                        }
                        else if (op == Frame && (string)payload["cmd"] == "SET_ACTIVITY")
                        {
                            var activity = payload["args"]["activity"];
                            lock (connection.Activities) connection.Activities.Add(activity);
                            Console.WriteLine("[discord] SET_ACTIVITY " + activity.ToString(Formatting.None));
                            // The echo leaves out the assets: the stand-in has no image ids to resolve their keys to.
                            var echo = activity?.DeepClone() as JObject;
                            echo?.Remove("assets");
                            Send(pipe, Frame, new { cmd = "SET_ACTIVITY", data = echo, evt = (string)null, nonce = payload["nonce"] });
                        }
                        else if (op == Close) break;
                    }
                }
                catch (IOException) { }
            }
            connection.Closed = true;
            Console.WriteLine("[discord] connection closed");
        }

        private static byte[] Read(Stream pipe, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = pipe.Read(buffer, read, count - read)) == 0) return null;
            return buffer;
        }

        private static void Send(Stream pipe, int op, object payload)
        {
            // One write: the client parses each read as a whole frame.
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(payload));
            var frame = new byte[8 + body.Length];
            BitConverter.GetBytes(op).CopyTo(frame, 0);
            BitConverter.GetBytes(body.Length).CopyTo(frame, 4);
            body.CopyTo(frame, 8);
            pipe.Write(frame, 0, frame.Length);
            pipe.Flush();
        }

        public void Dispose()
        {
            stopped = true;
            waiting?.Dispose();
            File.Delete(path);
        }
    }
}
