// Stand-in for CmlLib.Core: the java command line that starts a version.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CmlLib.Core.Auth;
using CmlLib.Core.Version;

namespace CmlLib.Core.ProcessBuilder
{
    public class MLaunchOption
    {
        public MSession Session { get; set; }
        public int MaximumRamMb { get; set; }
    }

    public static class MinecraftProcessBuilder
    {
        public static Process Build(MinecraftPath path, MinecraftVersion version, MLaunchOption option, string javaPath)
        {
            var session = option.Session ?? throw new ArgumentException("No player session to start Minecraft with.");
            var values = new Dictionary<string, string>
            {
                ["auth_player_name"] = session.Username,
                ["auth_uuid"] = session.UUID,
                ["auth_access_token"] = session.AccessToken,
                ["version_name"] = version.Id,
                ["version_type"] = version.Type,
                ["game_directory"] = path.BasePath
            };
            var classpath = version.Libraries.Select(l => Path.Combine(path.Library, l.Path))
                .Concat(new[] { path.GetVersionJarPath(version.JarId) });
            // The JVM gets only a heap limit, the classpath and the main class, unlike CmlLib,
            // which also passes the version's own JVM arguments, such as the natives folder.
            var args = new List<string> { "-Xmx" + option.MaximumRamMb + "M", "-cp", string.Join(Path.PathSeparator.ToString(), classpath), version.MainClass };
            args.AddRange(version.GameArguments.Select(a => Regex.Replace(a, @"\$\{(\w+)\}", m => values.TryGetValue(m.Groups[1].Value, out var v) ? v : m.Value)));

            return new Process
            {
                StartInfo = new ProcessStartInfo(javaPath, string.Join(" ", args.Select(a => a.Length == 0 || a.Contains(" ") ? "\"" + a + "\"" : a)))
                {
                    WorkingDirectory = path.BasePath,
                    UseShellExecute = false
                }
            };
        }
    }
}
