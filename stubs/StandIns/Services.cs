// Stand-ins for the web services the launcher and CmlLib.Core call, on their real paths under
// http://127.0.0.1:<port>/: Mojang's version manifest, version files and client jar; Fabric's meta
// service and maven; Modrinth's version list and files; Mojang's profile API, session server and
// skins; GitHub's latest release and its asset. Every answer is made from the request and the small
// data below. The Minecraft client and Fabric loader jars are compiled from Minecraft/*.java.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIns
{
    public class ModVersion
    {
        public string Number, GameVersion, Loader;
    }

    public class Services : IDisposable
    {
        public static readonly string[] GameVersions = { "1.21.8", "1.21.7", "1.20.1" };
        // Newest first, as Fabric's meta service lists them.
        public static readonly (string Version, bool Stable)[] FabricLoaders = { ("0.18.0-beta.1", false), ("0.17.2", true), ("0.16.14", true) };
        // Modrinth projects by id: the slug and each version's number, game version and loader.
        public readonly Dictionary<string, (string Slug, List<ModVersion> Versions)> Mods = new Dictionary<string, (string, List<ModVersion>)>
        {
            ["AANobbMI"] = ("sodium", new List<ModVersion>
            {
                new ModVersion { Number = "0.7.0+mc1.21.8", GameVersion = "1.21.8", Loader = "neoforge" },
                new ModVersion { Number = "0.7.0+mc1.21.8", GameVersion = "1.21.8", Loader = "fabric" },
                new ModVersion { Number = "0.6.13+mc1.21.7", GameVersion = "1.21.7", Loader = "fabric" }
            }),
            ["9eGKb6K1"] = ("voicechat", new List<ModVersion>
            {
                new ModVersion { Number = "1.21.8-2.5.36", GameVersion = "1.21.8", Loader = "fabric" },
                new ModVersion { Number = "1.21.8-2.5.36", GameVersion = "1.21.8", Loader = "neoforge" },
                new ModVersion { Number = "1.21.7-2.5.35", GameVersion = "1.21.7", Loader = "fabric" }
            })
        };

        // The tag of GitHub's latest release.
        public string ReleaseTag { get; set; } = "v1.0.0";

        private readonly HttpListener listener = new HttpListener();
        private readonly List<(Regex Path, Func<Match, HttpListenerRequest, (int, string, byte[])> Answer)> routes;
        private readonly Dictionary<string, byte[]> jars;
        private readonly Dictionary<string, string> namesById = new Dictionary<string, string>();

        public Services(int port)
        {
            jars = CompileGame();
            routes = new List<(Regex, Func<Match, HttpListenerRequest, (int, string, byte[])>)>
            {
                (new Regex("^/mc/game/version_manifest_v2.json$"), Manifest),
                (new Regex("^/v1/packages/[0-9a-f]+/(?<id>[^/]+).json$"), VersionJson),
                (new Regex("^/v1/objects/(?<sha1>[0-9a-f]+)/client.jar$"), (m, r) => Sha1(jars["client"]) == m.Groups["sha1"].Value ? Bytes(jars["client"], "application/java-archive") : NotFound),
                (new Regex("^/v2/versions/game$"), (m, r) => Json(GameVersions.Select(v => new { version = v, stable = true }))),
                (new Regex("^/v2/versions/loader/(?<game>[^/]+)$"), FabricLoaderList),
                (new Regex("^/v2/versions/loader/(?<game>[^/]+)/(?<loader>[^/]+)/profile/json$"), FabricProfile),
                (new Regex("^/net/fabricmc/fabric-loader/(?<v>[^/]+)/fabric-loader-\\k<v>.jar$"), (m, r) => FabricLoaders.Any(l => l.Version == m.Groups["v"].Value) ? Bytes(jars["loader"], "application/java-archive") : NotFound),
                (new Regex("^/v2/project/(?<id>[^/]+)/version$"), ModrinthVersions),
                (new Regex("^/data/(?<id>[^/]+)/versions/(?<v>[^/]+)/(?<file>[^/]+)$"), ModrinthFile),
                (new Regex("^/users/profiles/minecraft/(?<name>[^/]+)$"), Profile),
                (new Regex("^/session/minecraft/profile/(?<id>[0-9a-f]+)$"), SessionProfile),
                (new Regex("^/texture/(?<id>[0-9a-f]+)$"), Skin),
                (new Regex("^/repos/Zentazo/MedievalSMP/releases/latest$"), LatestRelease),
                (new Regex("^/Zentazo/MedievalSMP/releases/download/(?<tag>[^/]+)/MedievalSMP.Launcher.exe$"), (m, r) => m.Groups["tag"].Value == ReleaseTag ? Bytes(ReleaseAsset(ReleaseTag), "application/octet-stream") : NotFound)
            };
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        private static readonly (int, string, byte[]) NotFound = (404, "application/json", Encoding.UTF8.GetBytes("{\"error\":\"Not Found\"}"));

        // What the release asset holds for a tag: the launcher build of that tag.
        public static byte[] ReleaseAsset(string tag) => Encoding.UTF8.GetBytes("MedievalSMP.Launcher " + tag);

        // A player's profile id, derived from the name.
        public static string ProfileId(string name)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(name.ToLowerInvariant())).Select(b => b.ToString("x2")));
        }

        // The skin's face colour and the colour of the rest, from the profile id.
        public static (Color Face, Color Body) SkinColors(string id)
        {
            int r = Convert.ToInt32(id.Substring(0, 2), 16), g = Convert.ToInt32(id.Substring(2, 2), 16), b = Convert.ToInt32(id.Substring(4, 2), 16);
            return (Color.FromArgb(r, g, b), Color.FromArgb(255 - r, 255 - g, 255 - b));
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try { context = listener.EndGetContext(result); listener.BeginGetContext(OnRequest, null); }
            catch (Exception) { return; }
            var request = context.Request;
            var (status, type, body) = NotFound;
            foreach (var route in routes)
            {
                var match = route.Path.Match(request.Url.AbsolutePath);
                if (match.Success) { (status, type, body) = route.Answer(match, request); break; }
            }
            Console.WriteLine($"[stand-in] {request.HttpMethod} {request.Url.PathAndQuery} -> {status}");
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string Base(HttpListenerRequest request) => "http://" + request.Url.Authority;
        private static (int, string, byte[]) Json(object value, Formatting formatting = Formatting.None) => (200, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, formatting)));
        private static (int, string, byte[]) Bytes(byte[] data, string type) => (200, type, data);
        private static string Sha1(byte[] data) { using (var sha1 = SHA1.Create()) return string.Concat(sha1.ComputeHash(data).Select(b => b.ToString("x2"))); }

        /// <summary>
        /// Mojang's manifest also has a latest entry and gives each version its time, release time
        /// and sha1. Here each version has only id, type and url, and every one is a release. The
        /// hash in each url is taken from the version name, and the version route accepts any hex
        /// there without checking it.
        /// </summary>
        private (int, string, byte[]) Manifest(Match m, HttpListenerRequest r) => Json(new
        {
            versions = GameVersions.Select(v => new { id = v, type = "release", url = $"{Base(r)}/v1/packages/{Sha1(Encoding.UTF8.GetBytes(v))}/{v}.json" })
        });

        private (int, string, byte[]) VersionJson(Match m, HttpListenerRequest r)
        {
            string id = m.Groups["id"].Value;
            if (!GameVersions.Contains(id)) return NotFound;
            var client = jars["client"];
            // Mojang's version JSON also gives the client jar's sha1, an asset index and the
            // game's libraries. This one gives the client jar only its size and url, and lists no
            // libraries.
            return Json(new
            {
                id,
                type = "release",
                mainClass = "net.minecraft.client.main.Main",
                arguments = new { game = new[] { "--username", "${auth_player_name}", "--version", "${version_name}", "--gameDir", "${game_directory}", "--uuid", "${auth_uuid}", "--accessToken", "${auth_access_token}", "--versionType", "${version_type}" } },
                downloads = new { client = new { size = client.Length, url = $"{Base(r)}/v1/objects/{Sha1(client)}/client.jar" } },
                libraries = new object[0]
            });
        }

        private (int, string, byte[]) FabricLoaderList(Match m, HttpListenerRequest r)
        {
            string game = m.Groups["game"].Value;
            if (!GameVersions.Contains(game)) return Json(new object[0]);
            // Fabric's meta service sends intermediary and launcher data beside each loader. Here
            // only the loader's version and stable flag are sent, and every known game version
            // gets the same list.
            return Json(FabricLoaders.Select(l => new { loader = new { version = l.Version, stable = l.Stable } }));
        }

        private (int, string, byte[]) FabricProfile(Match m, HttpListenerRequest r)
        {
            string game = m.Groups["game"].Value, loader = m.Groups["loader"].Value;
            if (!GameVersions.Contains(game) || FabricLoaders.All(l => l.Version != loader)) return (400, "text/plain", Encoding.UTF8.GetBytes("no loader version found"));
            // Fabric's profile also lists the intermediary mappings and the loader's other
            // libraries. This one has only the loader jar, which is served from this host.
            return Json(new
            {
                id = $"fabric-loader-{loader}-{game}",
                inheritsFrom = game,
                type = "release",
                mainClass = "net.fabricmc.loader.impl.launch.knot.KnotClient",
                arguments = new { game = new string[0] },
                libraries = new[] { new { name = "net.fabricmc:fabric-loader:" + loader, url = Base(r) + "/", size = jars["loader"].Length } }
            });
        }

        private (int, string, byte[]) ModrinthVersions(Match m, HttpListenerRequest r)
        {
            if (!Mods.TryGetValue(m.Groups["id"].Value, out var project)) return NotFound;
            var games = r.QueryString["game_versions"] == null ? null : JArray.Parse(r.QueryString["game_versions"]).Values<string>().ToList();
            var loaders = r.QueryString["loaders"] == null ? null : JArray.Parse(r.QueryString["loaders"]).Values<string>().ToList();
            // Modrinth also gives each version an id, a name, a date, dependencies, and a size and
            // hashes for each file. None of these are sent here.
            return Json(project.Versions
                .Where(v => (games == null || games.Contains(v.GameVersion)) && (loaders == null || loaders.Contains(v.Loader)))
                .Select(v => new
                {
                    project_id = m.Groups["id"].Value,
                    version_number = v.Number,
                    game_versions = new[] { v.GameVersion },
                    loaders = new[] { v.Loader },
                    files = new[] { new { url = $"{Base(r)}/data/{m.Groups["id"].Value}/versions/{v.Number}/{ModFileName(project.Slug, v)}", filename = ModFileName(project.Slug, v), primary = true } }
                }));
        }

        private static string ModFileName(string slug, ModVersion v) => $"{slug}-{v.Loader}-{v.Number}.jar";

        private (int, string, byte[]) ModrinthFile(Match m, HttpListenerRequest r)
        {
            if (!Mods.TryGetValue(m.Groups["id"].Value, out var project)) return NotFound;
            var version = project.Versions.FirstOrDefault(v => v.Number == m.Groups["v"].Value && ModFileName(project.Slug, v) == m.Groups["file"].Value);
            if (version == null) return NotFound;
            var modJson = JsonConvert.SerializeObject(new { schemaVersion = 1, id = project.Slug, version = version.Number });
            // The file holds only a fabric.mod.json with schema version, id and version, and no
            // classes of the mod.
            return Bytes(Zip(new Dictionary<string, byte[]> { ["fabric.mod.json"] = Encoding.UTF8.GetBytes(modJson) }), "application/java-archive");
        }

        private (int, string, byte[]) Profile(Match m, HttpListenerRequest r)
        {
            string name = m.Groups["name"].Value;
            if (!Regex.IsMatch(name, "^[A-Za-z0-9_]{3,16}$")) return NotFound;
            lock (namesById) namesById[ProfileId(name)] = name;
            return Json(new { id = ProfileId(name), name });
        }

        private (int, string, byte[]) SessionProfile(Match m, HttpListenerRequest r)
        {
            string id = m.Groups["id"].Value, name;
            // Mojang's session server answers for any account's id. Here only ids that the profile
            // route has handed out since start are known, so a name must be looked up there first.
            lock (namesById)
                if (!namesById.TryGetValue(id, out name)) return NotFound;
            var textures = JsonConvert.SerializeObject(new
            {
                timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                profileId = id,
                profileName = name,
                textures = new { SKIN = new { url = $"{Base(r)}/texture/{id}" } }
            });
            return Json(new { id, name, properties = new[] { new { name = "textures", value = Convert.ToBase64String(Encoding.UTF8.GetBytes(textures)) } } });
        }

        // A 64x64 skin whose face, (8,8) to (16,16), has another colour than the rest.
        private (int, string, byte[]) Skin(Match m, HttpListenerRequest r)
        {
            var (face, body) = SkinColors(m.Groups["id"].Value);
            using (var skin = new Bitmap(64, 64, PixelFormat.Format32bppArgb))
            using (var g = Graphics.FromImage(skin))
            using (var png = new MemoryStream())
            {
                g.Clear(body);
                using (var brush = new SolidBrush(face)) g.FillRectangle(brush, 8, 8, 8, 8);
                skin.Save(png, ImageFormat.Png);
                return Bytes(png.ToArray(), "image/png");
            }
        }

        // GitHub sends its JSON indented.
        private (int, string, byte[]) LatestRelease(Match m, HttpListenerRequest r) => Json(new
        {
            tag_name = ReleaseTag,
            body = ReleaseNotes(ReleaseTag),
            assets = new[] { new { name = "MedievalSMP.Launcher.exe", size = ReleaseAsset(ReleaseTag).Length, browser_download_url = $"{Base(r)}/Zentazo/MedievalSMP/releases/download/{ReleaseTag}/MedievalSMP.Launcher.exe" } }
        }, Formatting.Indented);

        public static string ReleaseNotes(string tag) => $"Launcher \"{tag}\"\r\n- Fabric, Sodium and Simple Voice Chat";

        // Compiles Minecraft/*.java with javac into the client jar (net/minecraft) and the Fabric loader jar (net/fabricmc).
        private static Dictionary<string, byte[]> CompileGame()
        {
            string sources = Path.Combine(Path.GetDirectoryName(typeof(Services).Assembly.Location), "Minecraft");
            string classes = Path.Combine(Path.GetTempPath(), "standins-" + Guid.NewGuid().ToString("N"));
            var javac = Process.Start(new ProcessStartInfo("javac", $"-d \"{classes}\" " + string.Join(" ", Directory.GetFiles(sources, "*.java").Select(f => "\"" + f + "\""))) { UseShellExecute = false });
            javac.WaitForExit();
            if (javac.ExitCode != 0) throw new InvalidOperationException("javac failed on " + sources);
            Func<string, byte[]> jar = package => Zip(Directory.GetFiles(Path.Combine(classes, package), "*.class", SearchOption.AllDirectories)
                .ToDictionary(f => f.Substring(classes.Length + 1).Replace('\\', '/'), File.ReadAllBytes));
            var jars = new Dictionary<string, byte[]> { ["client"] = jar("net/minecraft"), ["loader"] = jar("net/fabricmc") };
            Directory.Delete(classes, true);
            return jars;
        }

        private static byte[] Zip(Dictionary<string, byte[]> entries)
        {
            using (var zip = new MemoryStream())
            {
                using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
                    foreach (var entry in entries)
                        using (var stream = archive.CreateEntry(entry.Key).Open())
                            stream.Write(entry.Value, 0, entry.Value.Length);
                return zip.ToArray();
            }
        }

        public void Dispose() => listener.Close();
    }
}
