// Stand-in for CmlLib.Core: what mod loader installers share, and the Fabric installer, which
// reads Fabric's meta service (setting FabricMeta).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CmlLib.Core.ModLoaders;
using Newtonsoft.Json.Linq;

namespace CmlLib.Core.ModLoaders
{
    public static class VersionProfile
    {
        // Writes a loader's version JSON to versions/<id>/<id>.json and returns its id.
        public static string Save(MinecraftPath path, string profileJson)
        {
            string id = (string)JObject.Parse(profileJson)["id"];
            Directory.CreateDirectory(Path.GetDirectoryName(path.GetVersionJsonPath(id)));
            File.WriteAllText(path.GetVersionJsonPath(id), profileJson);
            return id;
        }
    }
}

namespace CmlLib.Core.ModLoaders.FabricMC
{
    public class FabricLoader
    {
        public string Version { get; set; }
        public bool Stable { get; set; }
    }

    public class FabricInstaller
    {
        private readonly HttpClient http;

        public FabricInstaller(HttpClient httpClient) { http = httpClient; }

        private static string Meta => ConfigurationManager.AppSettings["FabricMeta"];

        public async Task<IReadOnlyList<string>> GetSupportedVersionNames()
        {
            var versions = JArray.Parse(await http.GetStringAsync(Meta + "/v2/versions/game"));
            return versions.Select(v => (string)v["version"]).ToList();
        }

        // Newest first, as the meta service lists them.
        public async Task<IReadOnlyList<FabricLoader>> GetLoaders(string gameVersion)
        {
            var loaders = JArray.Parse(await http.GetStringAsync($"{Meta}/v2/versions/loader/{gameVersion}"));
            return loaders.Select(l => l["loader"].ToObject<FabricLoader>()).ToList();
        }

        public async Task<string> Install(string gameVersion, MinecraftPath path)
        {
            var loader = (await GetLoaders(gameVersion)).FirstOrDefault(l => l.Stable)
                ?? throw new InvalidOperationException("No stable Fabric loader for Minecraft " + gameVersion);
            string profile = await http.GetStringAsync($"{Meta}/v2/versions/loader/{gameVersion}/{loader.Version}/profile/json");
            return VersionProfile.Save(path, profile);
        }
    }
}
