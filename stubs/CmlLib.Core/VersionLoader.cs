// Stand-in for CmlLib.Core: the version lists, from Mojang's version manifest (setting
// VersionManifest) and from the versions/ folder of the game folder.
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CmlLib.Core.VersionMetadata;
using Newtonsoft.Json.Linq;

namespace CmlLib.Core.VersionLoader
{
    public class MojangVersionLoader
    {
        private readonly HttpClient http;

        public MojangVersionLoader(HttpClient http) { this.http = http; }

        public async Task<List<MVersionMetadata>> GetVersionMetadatasAsync()
        {
            var manifest = JObject.Parse(await http.GetStringAsync(ConfigurationManager.AppSettings["VersionManifest"]));
            return manifest["versions"].Select(v => new MVersionMetadata((string)v["id"], (string)v["type"], (string)v["url"])).ToList();
        }
    }

    public class LocalVersionLoader
    {
        private readonly MinecraftPath path;

        public LocalVersionLoader(MinecraftPath path) { this.path = path; }

        public List<MVersionMetadata> GetVersionMetadatas()
        {
            if (!Directory.Exists(path.Versions)) return new List<MVersionMetadata>();
            return Directory.GetDirectories(path.Versions)
                .Select(Path.GetFileName)
                .Where(id => File.Exists(path.GetVersionJsonPath(id)))
                .Select(id => new MVersionMetadata(id, (string)JObject.Parse(File.ReadAllText(path.GetVersionJsonPath(id)))["type"], null))
                .ToList();
        }
    }
}
