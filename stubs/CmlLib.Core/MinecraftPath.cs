// Stand-in for CmlLib.Core: the game folder and where its parts go.
using System;
using System.IO;

namespace CmlLib.Core
{
    public class MinecraftPath
    {
        public MinecraftPath()
        {
            // Every system but Windows gets $HOME/.minecraft here, macOS included, unlike CmlLib,
            // which uses Library/Application Support/minecraft on macOS.
            BasePath = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".minecraft")
                : Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".minecraft");
        }

        public string BasePath { get; }
        public string Versions => Path.Combine(BasePath, "versions");
        public string Library => Path.Combine(BasePath, "libraries");

        public string GetVersionJsonPath(string id) => Path.Combine(Versions, id, id + ".json");
        public string GetVersionJarPath(string id) => Path.Combine(Versions, id, id + ".jar");
    }
}
