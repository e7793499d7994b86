using System;
using System.Windows.Forms;
using CmlLib.Core.Auth;

namespace MedievalSMP
{
    internal static class Program
    {
        // Usage: MedievalSMP.Launcher.exe <player name>
        // The player plays offline under that name; without one there is no session.
        [STAThread]
        private static void Main(string[] args)
        {
            // A newer release is downloaded and installed before the window opens; the updater then ends this process.
            var autoUpdate = new AutoUpdate();
            var update = autoUpdate.CheckForUpdatesAsync().GetAwaiter().GetResult();
            if (update.Success && update.UpdateAvailable)
            {
                autoUpdate.DownloadAndInstallUpdateAsync(update.DownloadUrl, update.LatestVersion).GetAwaiter().GetResult();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MSession session = args.Length > 0 ? MSession.CreateOfflineSession(args[0]) : null;
            Application.Run(new Launcher(session));
        }
    }
}
