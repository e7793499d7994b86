// Stand-in for CmlLib.Core: a version JSON, merged with the version it inherits from.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CmlLib.Core.Version
{
    public class MLibrary
    {
        public string Name { get; set; }
        // Relative to the libraries folder.
        public string Path { get; set; }
        public string Url { get; set; }
        public long Size { get; set; }

        // A maven name with its repository url.
        public static MLibrary Parse(JToken json)
        {
            // Each library is built from its maven name and url alone, unlike CmlLib, which also
            // reads downloads.artifact, per-OS rules and natives.
            var parts = ((string)json["name"]).Split(':');
            string file = parts[1] + "-" + parts[2] + (parts.Length > 3 ? "-" + parts[3] : "") + ".jar";
            string path = parts[0].Replace('.', '/') + "/" + parts[1] + "/" + parts[2] + "/" + file;
            return new MLibrary { Name = (string)json["name"], Path = path, Url = ((string)json["url"]).TrimEnd('/') + "/" + path, Size = (long?)json["size"] ?? 0 };
        }
    }

    public class MinecraftVersion
    {
        public string Id { get; set; }
        public string InheritsFrom { get; set; }
        public string Type { get; set; }
        public string MainClass { get; set; }
        // The version whose client jar is played.
        public string JarId { get; set; }
        public string ClientUrl { get; set; }
        public long ClientSize { get; set; }
        public List<MLibrary> Libraries { get; set; }
        public List<string> GameArguments { get; set; }

        public static MinecraftVersion Parse(string json)
        {
            // Only plain-string game arguments are kept and a minecraftArguments line is not read,
            // unlike CmlLib, which evaluates rule-bound arguments and reads that older line too.
            var root = JObject.Parse(json);
            var client = root["downloads"]?["client"];
            return new MinecraftVersion
            {
                Id = (string)root["id"],
                InheritsFrom = (string)root["inheritsFrom"],
                Type = (string)root["type"],
                MainClass = (string)root["mainClass"],
                JarId = client != null ? (string)root["id"] : null,
                ClientUrl = (string)client?["url"],
                ClientSize = (long?)client?["size"] ?? 0,
                Libraries = (root["libraries"] ?? new JArray()).Select(MLibrary.Parse).ToList(),
                GameArguments = (root["arguments"]?["game"] ?? new JArray()).Where(a => a.Type == JTokenType.String).Select(a => (string)a).ToList()
            };
        }

        // Takes what this version leaves out from its parent.
        public void InheritFrom(MinecraftVersion parent)
        {
            MainClass = MainClass ?? parent.MainClass;
            JarId = JarId ?? parent.JarId;
            ClientUrl = ClientUrl ?? parent.ClientUrl;
            if (ClientSize == 0) ClientSize = parent.ClientSize;
            Libraries = Libraries.Concat(parent.Libraries).ToList();
            GameArguments = parent.GameArguments.Concat(GameArguments).ToList();
        }
    }
}
