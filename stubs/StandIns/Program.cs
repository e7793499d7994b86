// Starts the stand-ins: StandIns.exe [--port N] [--tag vX.Y.Z]. They serve until the process is stopped.
using System;
using System.IO;
using System.Threading;

namespace StandIns
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = 48765;
            string tag = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--tag") tag = args[i + 1];
            }
            string runtimeDir = Environment.GetEnvironmentVariable("XDG_RUNTIME_DIR") ?? Path.GetTempPath();
            using (var services = new Services(port))
            using (new Discord(Path.Combine(runtimeDir, "discord-ipc-0")))
            {
                services.ReleaseTag = tag ?? services.ReleaseTag;
                Console.WriteLine($"Stand-ins ready on http://127.0.0.1:{port}/ (release {services.ReleaseTag})");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
