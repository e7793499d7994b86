/*
 * Runs the launcher window that receives a signed-in session. It shows the player's face cut from
 * their skin, lets the borderless window be dragged, and on the play button installs a fixed
 * Minecraft release with the Fabric loader, fetches two mods and starts the game. The session
 * passed to the constructor is the shared state: LoadPlayerHeadAsync reads its username, and
 * LaunchFabricAsync passes it into the launch options and masks its access token in logs. The
 * launch runs in a strict order and stops with a coded message box at the first hard failure,
 * while mod failures only warn. Web endpoints for skin lookup and mod search come from application
 * settings keys.
 */
using System;
using System.Drawing;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using CmlLib.Core;
using CmlLib.Core.Auth;
using CmlLib.Core.Version;
using CmlLib.Core.VersionMetadata;
using CmlLib.Core.Installers;
using CmlLib.Core.VersionLoader;
using CmlLib.Core.ModLoaders.FabricMC;
using CmlLib.Core.ModLoaders;
using CmlLib.Core.ProcessBuilder;
using System.Net.Http;
using System.IO;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Configuration;

namespace MedievalSMP
{
    public partial class Launcher : Form
    {
        // Variable to hold the current Minecraft session.
        private MSession currentSession;
        /// <summary>
        /// Created and given its presence in the constructor, and disposed when the form closes
        /// through OnLauncherClosed.
        /// </summary>
        private DiscordRPC discordRpc;

        // Import necessary functions from user32.dll for dragging the form.
        // These are used to make the form respond to mouse events on specific controls.
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        // Constructor for the Launcher form, it accepts a session object.
        public Launcher(MSession session)
        {
            // InitializeComponent must run first, because the controls used below are created
            // there and the fields are null until then.
            InitializeComponent();
            // Stored as given, possibly null; LoadPlayerHeadAsync checks for null and the launch
            // reads the token with a null-conditional.
            currentSession = session;

            // Attach the mouse down event handlers to the form's background panel and main background image.
            // This makes the form draggable from these areas.
            PlayerAuthGradientBackground.MouseDown += PlayerAuthGradientBackground_MouseDown;
            LauncherBackground.MouseDown += LauncherBackground_MouseDown;

            // Set the background and logo images.
            LauncherBackground.Image = Properties.Resources.LauncherBackground;
            LauncherLogo.Image = Properties.Resources.MedievalSMPLogo;

            // When the form loads, it calls a method to fetch and display the player's head.
            this.Load += async (s, e) =>
            {
                // The form is shown before the lookup finishes; failures inside are shown by
                // LoadPlayerHeadAsync as message boxes rather than thrown here.
                await LoadPlayerHeadAsync();
            };

            discordRpc = new DiscordRPC();
            discordRpc.Initialize("YOUR_DISCORD_APPLICATION_ID");
            // The presence is set once here, and nothing in this class changes it later.
            discordRpc.UpdatePresence("Actuellement", "Entrain de jouer 🎮", "large_image_key", "Médiéval SMP Launcher");
            // Pairs with the DiscordRPC creation above so that its resources are released when the
            // window closes.
            this.FormClosed += OnLauncherClosed;
        }

        // Checks if the Minecraft server is online by sending a ping.
        private async Task<bool> IsServerOnline(string ip)
        {
            try
            {
                using (var ping = new Ping())
                {
                    // Waits at most 1000 ms; a timeout or an unreachable host gives a status other
                    // than Success, and so false.
                    var reply = await ping.SendPingAsync(ip, 1000);
                    return reply.Status == IPStatus.Success;
                }
            }
            catch
            {
                // Any exception from the ping, such as a bad host name or a network error, becomes
                // false, so callers can't tell "offline" from bad input.
                return false;
            }
        }

        /// <summary>
        /// Subscribed in InitializeComponent, so removing this empty method also requires removing
        /// that subscription.
        /// </summary>
        private void PlayerAuthGradientBackground_Paint(object sender, PaintEventArgs e)
        {

        }

        // Event handler for when the player clicks on the background panel.
        // It uses the Windows API to make the form draggable.
        private void PlayerAuthGradientBackground_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // ReleaseCapture lets go of the mouse capture the control took on the press, so
                // the message sent next can hand the drag to the window itself.
                ReleaseCapture();
                SendMessage(this.Handle, 0xA1, 0x2, 0);
            }
        }

        private void LauncherBackground_Click(object sender, EventArgs e)
        {

        }

        // Event handler for when the player clicks on the main background image.
        // This also allows the form to be dragged from this area.
        private void LauncherBackground_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                // These are the same two calls as the panel handler, so a press on the picture
                // starts the same window drag.
                SendMessage(this.Handle, 0xA1, 0x2, 0);
            }
        }

        private async void LauncherPlay_Click(object sender, EventArgs e)
        {
            // Disabling the button first stops a second click from starting a parallel install and
            // launch while this one is awaited.
            LauncherPlay.Enabled = false;
            LauncherPlay.Text = "En cours...";
            await LaunchFabricAsync();
            // Errors inside LaunchFabricAsync's body are caught and shown there, so these lines
            // also run after a failed launch and restore the button.
            LauncherPlay.Text = "Jouer";
            LauncherPlay.Enabled = true;
        }

        private void InitializeDiscordRPC()
        {
        }

        private void OnLauncherClosed(object sender, EventArgs e)
        {
            discordRpc?.Dispose();
        }

        private void AddMinecraftServer(string minecraftBasePath, string serverName, string serverIP)
        {
        }

        // The main asynchronous method to handle the entire Minecraft launch process.
        private async Task LaunchFabricAsync()
        {
            try
            {
                // A process-wide setting that raises how many connections to one host may be open
                // at once, so the installer's many file downloads can run side by side.
                ServicePointManager.DefaultConnectionLimit = 256;
                
                // The default game folder; both installs, the mods folder and the built process
                // all use this same path.
                MinecraftPath mcPath = new MinecraftPath();
                var launcher = new MinecraftLauncher(mcPath);

                // Subscribe to progress events for downloads
                launcher.FileProgressChanged += (s, ev) => {
                    // These events may be raised off the UI thread; Invoke runs the log line on
                    // the UI thread and blocks the raising thread until it is done.
                    this.Invoke(new Action(() => {
                        Console.WriteLine($"File: {ev.Name} ({ev.EventType}) {ev.ProgressedTasks}/{ev.TotalTasks}");
                    }));
                };
                launcher.ByteProgressChanged += (s, ev) => {
                    this.Invoke(new Action(() => {
                        Console.WriteLine($"Bytes: {ev.ProgressedBytes}/{ev.TotalBytes}");
                    }));
                };

                // The single fixed target: the vanilla install, the Fabric support check, the
                // Fabric install and both mod queries all use this string.
                string vanillaVersion = "1.21.8";

                // Find the correct Minecraft version
                var availableVersions = await launcher.GetAllVersionsAsync();
                var versionMetadata = availableVersions.FirstOrDefault(v => v.Name == vanillaVersion);

                // Without this version nothing below can work, so the method stops before
                // installing anything.
                if (versionMetadata == null)
                {
                    MessageBox.Show($"Version de Minecraft {vanillaVersion} non trouvé! (Code: 167)");
                    return;
                }

                Console.WriteLine($"Installing Minecraft {vanillaVersion}...");

                // Install vanilla Minecraft first using the version string - this downloads the client JAR
                await launcher.InstallAsync(vanillaVersion);
                Console.WriteLine("Minecraft installation completed.");

                Console.WriteLine("Installing Fabric loader...");
                var fabricInstaller = new FabricInstaller(new HttpClient());
                
                // Asks which game versions the Fabric installer can target; an unsupported version
                // stops the launch with code 181.
                var fabricVersions = await fabricInstaller.GetSupportedVersionNames();
                
                if (!fabricVersions.Contains(vanillaVersion))
                {
                    MessageBox.Show($"Fabric ne supporte pas cette version de Minecraft{vanillaVersion} (Code: 181)");
                    return;
                }

                // The loader list is only counted for the log; the install call below is given no
                // loader from it.
                var loaders = await fabricInstaller.GetLoaders(vanillaVersion);
                Console.WriteLine($"Available Fabric loaders for {vanillaVersion}: {loaders.Count()}");

                string fabricVersionName;
                // The returned name identifies the Fabric profile written into the game folder. It
                // is this name, not the vanilla name, that is installed, checked and launched
                // below.
                try
                {
                    // This will install Fabric and all its dependencies
                    fabricVersionName = await fabricInstaller.Install(vanillaVersion, mcPath);
                    Console.WriteLine($"Fabric installed: {fabricVersionName}");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Fabric installation failed: {ex.Message}");
                    MessageBox.Show($"L'installation de Fabric à échouée! : {ex.Message} (Code: 197)");
                    return;
                }

                // Refresh the versions list after installation
                var refreshedVersions = await launcher.GetAllVersionsAsync();
                // The list is fetched again because the one from before the Fabric install can't
                // contain the new profile. A null here means the name returned by the installer
                // isn't listed as a version.
                var fabricMetadata = refreshedVersions.FirstOrDefault(v => v.Name == fabricVersionName);
                
                if (fabricMetadata == null)
                {
                    Console.WriteLine($"ERROR: Fabric version {fabricVersionName} not found in installed versions!");
                    Console.WriteLine("Available versions:");
                    // Only the first ten names are printed, to keep the diagnostic short.
                    foreach (var v in refreshedVersions.Take(10))
                    {
                        Console.WriteLine($"  - {v.Name} ({v.GetVersionType()})");
                    }
                    MessageBox.Show($"L'installation de Fabric à peut-être échouée. Version {fabricVersionName} non trouvé. (Code: 214)");
                    return;
                }

                Console.WriteLine($"Fabric version verified: {fabricMetadata.Name} ({fabricMetadata.GetVersionType()})");

                Console.WriteLine("Verifying Fabric installation files...");
                // InstallAsync on the Fabric profile downloads what it adds on top of the vanilla
                // install, such as its libraries; a failure stops the launch with code 229.
                try
                {
                    // Force install to download the complete Fabric files (libraries, JAR, etc.)
                    await launcher.InstallAsync(fabricVersionName);
                    Console.WriteLine("Fabric files verified successfully.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Fabric file verification failed: {ex.Message}");
                    MessageBox.Show($"La vérification des fichier Fabric à échoué: {ex.Message} (Code: 229)");
                    return;
                }

                // Download and install Sodium mod with proper error handling
                string sodiumProjectId = "AANobbMI";
                string sodiumModName = "Sodium";
                
                // Also download Simple Voice Chat mod
                string simpleVoiceChatProjectId = "9eGKb6K1"; // Simple Voice Chat project ID
                string simpleVoiceChatModName = "Simple Voice Chat";

                // Each mod has its own try, so a failed download warns with a message box and the
                // launch carries on to the other mod and then the game.
                try
                {
                    Console.WriteLine("Downloading Sodium mod...");
                    // Mods are queried with the vanilla version string, not the Fabric profile
                    // name, because the search filters on game version and loader.
                    await DownloadModAsync(mcPath, vanillaVersion, sodiumProjectId, sodiumModName);
                    Console.WriteLine("Sodium mod installed successfully.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Sodium installation failed: {ex.Message}");
                    MessageBox.Show($"Attention: l'installation de Sodium à échoué: {ex.Message}\nMinecraft va se lancer sans Sodium. (Code: 248)");
                }

                // Download Simple Voice Chat mod
                try
                {
                    Console.WriteLine("Downloading Simple Voice Chat mod...");
                    await DownloadModAsync(mcPath, vanillaVersion, simpleVoiceChatProjectId, simpleVoiceChatModName);
                    Console.WriteLine("Simple Voice Chat mod installed successfully.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Simple Voice Chat installation failed: {ex.Message}");
                    MessageBox.Show($"Attention: l'installation de Simple Voice Chat à échoué: {ex.Message}\nMinecraft va se lancer sans Simple Voice Chat. (Code: 260)");
                }

                int ramMb = CalculateOptimalRamAllocation();
                // Only the session and the maximum heap are set here; all other options keep the
                // library defaults.
                var launchOption = new MLaunchOption()
                {
                    Session = currentSession,
                    MaximumRamMb = ramMb,
                };

                Console.WriteLine($"Building Minecraft process with {ramMb}MB RAM...");
                Console.WriteLine("Using Fabric version: " + fabricVersionName);

                // Verify that Java is available
                string javaPath = launcher.GetDefaultJavaPath();
                Console.WriteLine("Java path: " + (javaPath ?? "Not found"));

                // This check runs after all downloads, so a missing Java runtime is reported only
                // once the installs are done.
                if (string.IsNullOrEmpty(javaPath))
                {
                    MessageBox.Show("Java non trouvé! Veuillez installer Java sur votre ordinateur. (Code: 279)");
                    return;
                }

                // Builds, but does not start, the Java process for the Fabric profile, with the
                // session and RAM options written into its arguments.
                var process = await launcher.BuildProcessAsync(fabricVersionName, launchOption);

                Console.WriteLine("Process file name: " + process.StartInfo.FileName);
                string accessToken = currentSession?.AccessToken;
                // Every occurrence of the token in the argument string is replaced, so the console
                // never shows it; with no token the arguments are logged unchanged.
                string loggedArguments = string.IsNullOrEmpty(accessToken)
                    ? process.StartInfo.Arguments
                    : process.StartInfo.Arguments.Replace(accessToken, "********");
                Console.WriteLine("Process arguments: " + loggedArguments);
                Console.WriteLine("Working directory: " + process.StartInfo.WorkingDirectory);

                // Set the process to capture output for debugging
                process.StartInfo.UseShellExecute = false;
                // Redirection requires UseShellExecute to be false, which is set just above;
                // without it Start would throw.
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = false;

                // Collect output messages for debugging
                var outputMessages = new List<string>();
                // These lists gather lines from the handlers below, but only errorMessages is
                // shown to the user, and only on a non-zero exit.
                var errorMessages = new List<string>();

                // Set up event handlers to capture output
                process.OutputDataReceived += (sender, args) =>
                {
                    // A null or empty Data value, which marks end of stream or a blank line, is
                    // skipped.
                    if (!string.IsNullOrEmpty(args.Data))
                    {
                        outputMessages.Add(args.Data);
                        Console.WriteLine("STDOUT: " + args.Data);
                    }
                };

                process.ErrorDataReceived += (sender, args) =>
                {
                    if (!string.IsNullOrEmpty(args.Data))
                    {
                        errorMessages.Add(args.Data);
                        Console.WriteLine("STDERR: " + args.Data);
                    }
                };

                // Start the process
                Console.WriteLine("Starting Minecraft...");
                // Start must come before BeginOutputReadLine and BeginErrorReadLine, because
                // reading can't begin on a process that hasn't started.
                bool started = process.Start();
                if (!started)
                {
                    Console.WriteLine("Failed to start process!");
                    MessageBox.Show("Failed to start Minecraft process!");
                    return;
                }

                // Begin async output reading
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                // Next, the game is watched for up to 30000 ms on a pool thread, so the UI stays
                // responsive. Only a non-zero exit inside that window is reported; a zero exit or
                // a process still running is treated as success.
                Console.WriteLine($"Minecraft process started with PID: {process.Id}");

                // For debugging: Wait a few seconds to see if process crashes immediately
                if (!await Task.Run(() => process.WaitForExit(30000))) // 30 seconds timeout
                {
                    // Process is still running, which is good
                    Console.WriteLine("Process is still running after 30 seconds - likely successful launch");
                    Console.WriteLine("Minecraft is running successfully!");
                }
                else if (process.ExitCode != 0)
                {
                    // WaitForExit without a timeout, called on a process that has already exited,
                    // waits until the redirected output is drained, so errorMessages holds the
                    // final lines.
                    process.WaitForExit(); // waits for the last lines of output
                    MessageBox.Show($"Minecraft s'est arrêté (code {process.ExitCode}):\n{string.Join("\n", errorMessages)}");
                }
            }
            catch (HttpRequestException hrEx)
            {
                // These catches run from most specific to least; network failures not caught by an
                // inner try land here.
                MessageBox.Show($"Erreur de réseau pendant le téléchargement: {hrEx.Message} (Code: 354)");
            }
            catch (UnauthorizedAccessException uaEx)
            {
                MessageBox.Show($"Permission refusée: {uaEx.Message}\nEssayer de tourner en tant qu'administrateur. (Code: 358)");
            }
            catch (DirectoryNotFoundException dirEx)
            {
                MessageBox.Show($"Chemin non trouvé: {dirEx.Message} (Code: 362)");
            }
            catch (Exception ex)
            {
                // The general case shows the whole exception, including its stack trace, and also
                // logs it.
                MessageBox.Show($"Lancement échoué: {ex.Message}\n\nDétails: {ex} (Code: 366)");
                Console.WriteLine($"Full error: {ex}");
            }
        }

        // Calculates the optimal amount of RAM to allocate to Minecraft.
        private int CalculateOptimalRamAllocation()
        {
            try
            {
                // Half of the installed physical memory, in megabytes.
                int halfSystemMemoryMB = (int)(GetTotalPhysicalMemory() / 1024 / 1024 / 2);

                int minAllocation = 1024;
                int maxAllocation = 8192;

                // The result is clamped to 1024–8192 MB: 32 GiB gives 16384, capped to 8192, and a
                // 1 GiB machine gives 512, raised to 1024.
                return Math.Max(minAllocation, Math.Min(maxAllocation, halfSystemMemoryMB));
            }
            catch
            {
                // Reached only if the lines above throw; a failed memory query doesn't land here,
                // because GetTotalPhysicalMemory returns its own fallback.
                return 2048; // Fallback default
            }
        }

        // Downloads a mod from Modrinth and saves it to the mods folder.
        private async Task DownloadModAsync(MinecraftPath mcPath, string minecraftVersion, string modProjectId, string modName)
        {
            // Disposed in finally, so a thrown lookup, path or download error still releases it.
            HttpClient httpClient = new HttpClient();
            try
            {
                httpClient.DefaultRequestHeaders.Add("User-Agent", "MinecraftLauncher/1.0 (contact@example.com)");
                Console.WriteLine("Searching for " + modName + " mod...");
                // The base address comes from the ModrinthApi app setting. The query filters to
                // versions for this game version and the fabric loader, and the response is a JSON
                // array of versions.
                var modrinthUrl = $"{ConfigurationManager.AppSettings["ModrinthApi"]}/v2/project/{modProjectId}/version?game_versions=[\"{minecraftVersion}\"]&loaders=[\"fabric\"]";
                var response = await httpClient.GetStringAsync(modrinthUrl);

                // Both values are the first matches in the raw text, so they come from the first
                // file listed in the response; an empty array gives "" for both.
                var downloadUrl = ExtractJsonValue(response, "url");
                var fileName = ExtractJsonValue(response, "filename");

                if (string.IsNullOrEmpty(downloadUrl) || string.IsNullOrEmpty(fileName))
                {
                    // Thrown to the caller, which shows a warning and launches without the mod.
                    throw new Exception("Could not find a compatible " + modName + " mod version for Minecraft " + minecraftVersion);
                }

                Console.WriteLine("Downloading " + modName + " mod: " + fileName);

                string modsPath = Path.Combine(mcPath.BasePath, "mods");
                Directory.CreateDirectory(modsPath);

                // The trailing separator keeps the prefix check below exact: "mods2\x.jar" doesn't
                // pass as being inside "mods", and a name such as "..\x.jar" resolves outside the
                // folder and is rejected.
                string modsRoot = Path.GetFullPath(modsPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string modFilePath = Path.GetFullPath(Path.Combine(modsPath, fileName));
                if (!modFilePath.StartsWith(modsRoot, StringComparison.OrdinalIgnoreCase))
                {
                    throw new Exception("Invalid file name for " + modName + " mod: " + fileName);
                }

                // The whole file is held in memory before it is written; FileMode.Create
                // overwrites any earlier copy with the same name.
                var modBytes = await httpClient.GetByteArrayAsync(downloadUrl);
                
                using (var fileStream = new FileStream(modFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
                {
                    await fileStream.WriteAsync(modBytes, 0, modBytes.Length);
                }

                // Remove the jars of this mod's other versions, so that the loader finds only one.
                dynamic versions = JsonConvert.DeserializeObject(response);
                // Every file name listed in the response except the one just saved is deleted.
                // Path.GetFileName keeps each deletion inside the mods folder, and File.Delete
                // does nothing for a file that isn't there.
                foreach (var version in versions)
                    foreach (var file in version.files)
                        if ((string)file.filename != fileName) File.Delete(Path.Combine(modsPath, Path.GetFileName((string)file.filename)));

                Console.WriteLine(modName + " mod saved to: " + modFilePath);
            }
            finally
            {
                httpClient?.Dispose();
            }
        }

        // A simple helper method to extract a value from a JSON string.
        private string ExtractJsonValue(string json, string key)
        {
            try
            {
                // Matches only a string value written with no space after the colon. Example: key
                // "url" gives the 7-character search key "url":" (with its quotes). In
                // {"url":"x.jar"} the key is found at index 1, the value starts at 8, the next
                // quote is at 13, and Substring(8, 5) returns x.jar.
                string searchKey = "\"" + key + "\":\"";
                int startIndex = json.IndexOf(searchKey);
                if (startIndex == -1) return "";

                startIndex += searchKey.Length;
                // The value ends at the first quote character that follows it.
                int endIndex = json.IndexOf("\"", startIndex);
                if (endIndex == -1) return "";

                return json.Substring(startIndex, endIndex - startIndex);
            }
            catch
            {
                // Any failure, such as a null json, gives "" just like a missing key, so callers
                // only need to test for empty.
                return "";
            }
        }

        // Retrieves a list of all available Minecraft versions.
        private async Task<string[]> GetAvailableMinecraftVersionsAsync()
        {
            try
            {
                // Uses its own launcher on the default game folder, separate from the one in
                // LaunchFabricAsync.
                var launcher = new MinecraftLauncher(new MinecraftPath());
                var versions = await launcher.GetAllVersionsAsync();

                // Keeps release versions only and sorts their names in descending string order.
                return versions
                    .Where(v => v.GetVersionType() == MVersionType.Release)
                    .Select(v => v.Name)
                    .OrderByDescending(v => v)
                    .ToArray();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Failed to get versions: {ex.Message}");

                // A fixed fallback list, returned when fetching the version list fails.
                return new string[] { "1.21", "1.20.6", "1.20.4" };
            }
        }

        // Gets the total physical memory (RAM) of the computer using a WMI query.
        private ulong GetTotalPhysicalMemory()
        {
            try
            {
                ulong totalMemory = 0;
                // Each Win32_PhysicalMemory row is one memory module, and Capacity is in bytes, so
                // the sum is the installed total.
                var searcher = new ManagementObjectSearcher("SELECT Capacity FROM Win32_PhysicalMemory");
                foreach (ManagementObject obj in searcher.Get())
                {
                    totalMemory += (ulong)obj["Capacity"];
                }
                return totalMemory;
            }
            catch
            {
                // The fallback is this process's working set in bytes, not system RAM, and
                // CalculateOptimalRamAllocation halves and clamps it like any other total.
                return (ulong)Environment.WorkingSet;
            }
        }



        private void LauncherLogo_Click(object sender, EventArgs e)
        {

        }

        // This method is called when the player head image is clicked.
        // It reloads the player's skin and head.
        private async void LauncherPlayerHead_Click(object sender, EventArgs e)
        {
            // Lets the player retry the lookup, for example after a failed load at startup.
            await LoadPlayerHeadAsync();
        }

        // Method to fetch and display the player's head.
        private async Task LoadPlayerHeadAsync()
        {
            // Each failure path shows a message box and leaves the current image as it is.
            if (currentSession == null)
            {
                MessageBox.Show("Utilisateur non connecté.");
                return;
            }

            string username = currentSession.Username;
            if (string.IsNullOrEmpty(username))
            {
                MessageBox.Show("Nom d'utilisateur introuvable.");
                return;
            }

            try
            {
                string skinUrl = await GetSkinUrlAsync(username);
                if (string.IsNullOrEmpty(skinUrl))
                {
                    MessageBox.Show("Aucun skin trouvé pour " + username);
                    return;
                }

                // The three nested usings release the client, the stream and the full skin bitmap
                // once the face is cut out; only the resized copy survives.
                using (var wc = new WebClient())
                using (var stream = new MemoryStream(await wc.DownloadDataTaskAsync(skinUrl)))
                using (var skinBitmap = new Bitmap(stream))
                {
                    // Le skin Minecraft fait 64x64. La tête du joueur se trouve aux pixels (8, 8) à (16, 16).
                    // On découpe cette partie du skin.
                    Rectangle headRect = new Rectangle(8, 8, 8, 8);
                    
                    using (var originalFaceBitmap = skinBitmap.Clone(headRect, skinBitmap.PixelFormat))
                    {
                        // On redimensionne l'image pour avoir un aspect plus "pixelisé" comme dans Minecraft.
                        var resizedFaceBitmap = ResizeImage(originalFaceBitmap, LauncherPlayerHead.Size);
                        // The control keeps the resized bitmap, while the cropped source is
                        // disposed when the using block ends.
                        LauncherPlayerHead.Image = resizedFaceBitmap;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur lors du chargement de la tête du joueur : " + ex.Message);
            }
        }

        // Gets the skin URL from Mojang's API.
        private async Task<string> GetSkinUrlAsync(string username)
        {
            // Two lookups run on this one client: name to UUID, then UUID to profile. Only a
            // failure of the first becomes null; an error in the second, or in parsing, goes to
            // the caller's catch.
            using (var wc = new WebClient())
            {
                // 1. Obtenir l'UUID du joueur
                string uuidJson;
                try
                {
                    uuidJson = await wc.DownloadStringTaskAsync($"{ConfigurationManager.AppSettings["MojangApi"]}/users/profiles/minecraft/{username}");
                }
                catch
                {
                    return null; // L'utilisateur n'existe pas
                }

                if (string.IsNullOrEmpty(uuidJson))
                {
                    return null;
                }

                dynamic uuidData = JsonConvert.DeserializeObject(uuidJson);
                string uuid = uuidData.id;

                // 2. Obtenir les propriétés de skin à partir de l'UUID
                string profileJson = await wc.DownloadStringTaskAsync($"{ConfigurationManager.AppSettings["SessionServer"]}/session/minecraft/profile/{uuid}");
                dynamic profileData = JsonConvert.DeserializeObject(profileJson);

                // 3. Décoder la valeur de la propriété 'textures'
                foreach (var property in profileData.properties)
                {
                    // The profile holds a list of properties; the first one named textures is
                    // decoded and the rest are ignored.
                    if (property.name == "textures")
                    {
                        string base64Value = property.value;
                        // The property value is Base64 of UTF-8 JSON, which is decoded and parsed
                        // again to reach the skin address.
                        string decodedJson = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64Value));
                        dynamic texturesData = JsonConvert.DeserializeObject(decodedJson);

                        // 4. Retourner l'URL du skin
                        return (string)texturesData.textures.SKIN.url;
                    }
                }

                // Returned when there is no textures property, and the caller then reports that no
                // skin was found.
                return null;
            }
        }

        // Resizes an image to a new size.
        private Bitmap ResizeImage(Image image, Size size)
        {
            // The caller owns the returned bitmap and keeps it, here as the control's image.
            var resizedImage = new Bitmap(size.Width, size.Height);
            using (var g = Graphics.FromImage(resizedImage))
            {
                // Utilise un mode d'interpolation qui garde les contours durs des pixels.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                // Nearest-neighbour with a half-pixel offset keeps the blocks aligned: an 8×8 face
                // drawn into 63×63 gives blocks about 7.9 pixels wide, each source pixel a solid
                // square with no blending at its edges.
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                g.DrawImage(image, 0, 0, size.Width, size.Height);
            }
            return resizedImage;
        }

        private void LauncherPlayerLabel_Click(object sender, EventArgs e)
        {

        }

        private void LauncherOnlineOffline_Click(object sender, EventArgs e)
        {

        }
    }
}
