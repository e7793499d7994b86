// Stand-in for CmlLib.Core: lists, installs and starts Minecraft versions in a game folder.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CmlLib.Core.Installers;
using CmlLib.Core.ProcessBuilder;
using CmlLib.Core.Version;
using CmlLib.Core.VersionLoader;
using CmlLib.Core.VersionMetadata;

namespace CmlLib.Core
{
    public class MinecraftLauncher
    {
        private readonly MinecraftPath path;
        private readonly HttpClient http = new HttpClient();
        private readonly GameInstaller installer;

        public MinecraftLauncher(MinecraftPath path)
        {
            this.path = path;
            installer = new GameInstaller(http);
            installer.FileProgressChanged += (s, e) => FileProgressChanged?.Invoke(this, e);
            installer.ByteProgressChanged += (s, e) => ByteProgressChanged?.Invoke(this, e);
        }

        public event EventHandler<InstallerProgressChangedEventArgs> FileProgressChanged;
        public event EventHandler<ByteProgress> ByteProgressChanged;

        // What the game folder holds, then what the version manifest offers beside it.
        public async Task<IReadOnlyList<MVersionMetadata>> GetAllVersionsAsync()
        {
            var local = new LocalVersionLoader(path).GetVersionMetadatas();
            var remote = await new MojangVersionLoader(http).GetVersionMetadatasAsync();
            return local.Concat(remote.Where(r => local.All(l => l.Name != r.Name))).ToList();
        }

        public async Task InstallAsync(string versionName)
        {
            var version = await LoadVersionAsync(versionName);
            // Only the client jar and the libraries are downloaded here, unlike CmlLib's
            // InstallAsync, which also fetches the asset index and the asset objects.
            var files = version.Libraries.Select(l => new GameFile { Name = l.Name, Path = Path.Combine(path.Library, l.Path), Url = l.Url, Size = l.Size }).ToList();
            files.Insert(0, new GameFile { Name = version.JarId, Path = path.GetVersionJarPath(version.JarId), Url = version.ClientUrl, Size = version.ClientSize });
            await installer.InstallAsync(files);
        }

        public string GetDefaultJavaPath()
        {
            // Java is looked for only in JAVA_HOME/bin and then in each PATH folder, giving null
            // when none has it, unlike CmlLib, which points to the Java runtime that it installs
            // for the version.
            string exe = Environment.OSVersion.Platform == PlatformID.Win32NT ? "java.exe" : "java";
            string home = Environment.GetEnvironmentVariable("JAVA_HOME");
            var dirs = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator).ToList();
            if (!string.IsNullOrEmpty(home)) dirs.Insert(0, Path.Combine(home, "bin"));
            return dirs.Where(d => d.Length > 0).Select(d => Path.Combine(d, exe)).FirstOrDefault(File.Exists);
        }

        public async Task<Process> BuildProcessAsync(string versionName, MLaunchOption option)
        {
            var version = await LoadVersionAsync(versionName);
            return MinecraftProcessBuilder.Build(path, version, option, GetDefaultJavaPath());
        }

        // Reads versions/<name>/<name>.json, fetching it from the manifest when it is not there,
        // and merges the versions it inherits from.
        private async Task<MinecraftVersion> LoadVersionAsync(string name)
        {
            string jsonPath = path.GetVersionJsonPath(name);
            if (!File.Exists(jsonPath))
            {
                var metadata = (await new MojangVersionLoader(http).GetVersionMetadatasAsync()).FirstOrDefault(v => v.Name == name)
                    ?? throw new KeyNotFoundException("Version not found: " + name);
                string json = await http.GetStringAsync(metadata.Url);
                Directory.CreateDirectory(Path.GetDirectoryName(jsonPath));
                File.WriteAllText(jsonPath, json);
            }
            var version = MinecraftVersion.Parse(File.ReadAllText(jsonPath));
            if (version.InheritsFrom != null)
                version.InheritFrom(await LoadVersionAsync(version.InheritsFrom));
            return version;
        }
    }
}
