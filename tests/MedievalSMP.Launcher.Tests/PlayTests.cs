/*
 * Drives the Play button end to end against the services held by StandInsFixture, checking the
 * jars left in the mods folder under its Home, the launch arguments written to the console, and
 * the messages shown when a launch fails. Every test starts through PressPlay with the same
 * offline name. Setups change shared fixture state, such as mod version lists, jars and
 * environment variables, and undo it in finally blocks. The Launcher collection makes xUnit run
 * these classes one after another, which this shared state needs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CmlLib.Core.Auth;
using StandIns;
using Xunit;

namespace MedievalSMP.Tests
{
    [Collection("Launcher")]
    public class PlayTests
    {
        private readonly StandInsFixture standIns;

        public PlayTests(StandInsFixture standIns) { this.standIns = standIns; }

        /// <summary>
        /// Builds the window for an offline session named Steve and clicks Play at once, so each
        /// test starts from a launch in progress; callers dispose the result with using.
        /// </summary>
        private static Ui PressPlay()
        {
            var ui = new Ui(() => new Launcher(MSession.CreateOfflineSession("Steve")));
            ui.Raise(ui.Field<Control>("LauncherPlay"), "OnClick", EventArgs.Empty);
            return ui;
        }

        /// <summary>
        /// Creating the folder on each read lets tests put jars there before any launch has made
        /// it; CreateDirectory leaves an existing folder as it is.
        /// </summary>
        private string ModsFolder => Directory.CreateDirectory(Path.Combine(standIns.Home, ".minecraft", "mods")).FullName;

        // Puts Sodium 0.7.0 for 1.21.8 from the Modrinth stand-in into the mods folder under the given name.
        private static void PutSodium(string path)
        {
            using (var client = new WebClient())
                client.DownloadFile("http://127.0.0.1:48765/data/AANobbMI/versions/0.7.0+mc1.21.8/sodium-fabric-0.7.0+mc1.21.8.jar", path);
        }

        [Fact]
        public void PlayInstallsFabricAndBothModsThenStartsTheGame()
        {
            // The log is opened before Play is pressed so it captures the whole launch output.
            using (var log = new ConsoleLog())
            using (var ui = PressPlay())
            {
                // While the game runs, the window answers and Play waits for the launch to end.
                Wait.Until(() => log.Text.Contains("Minecraft process started"), 180);
                var play = ui.Field<Control>("LauncherPlay");
                // Checked before the game logs Stopping, so the disabled button and busy text are
                // seen while the game still runs.
                Assert.Equal((false, "En cours..."), ui.Invoke(() => (play.Enabled, play.Text)));
                Assert.DoesNotContain("STDOUT: Stopping!", log.Text);

                Wait.Until(() => log.Text.Contains("STDOUT: Stopping!"), 180);
                // Only after the game stops does Play come back enabled with its normal text.
                Wait.Until(() => ui.Invoke(() => play.Enabled && play.Text == "Jouer"));
                var mods = Directory.GetFiles(ModsFolder).Select(Path.GetFileName);
                Assert.Contains("sodium-fabric-0.7.0+mc1.21.8.jar", mods);
                Assert.Contains("voicechat-fabric-1.21.8-2.5.36.jar", mods);

                // If no line matches, the group's Value is empty and the StartsWith below fails.
                string arguments = Regex.Match(log.Text, "Process arguments: (.*)").Groups[1].Value;
                // The heap size must equal what the launcher's own CalculateOptimalRamAllocation
                // returns, turned into text.
                Assert.StartsWith($"-Xmx{ui.Call("CalculateOptimalRamAllocation")}M -cp ", arguments);
                // The Fabric Knot main class and the username show that the loader, not plain
                // vanilla, was started.
                Assert.Contains(" net.fabricmc.loader.impl.launch.knot.KnotClient --username Steve ", arguments);
                Assert.Contains("STDOUT: Minecraft fabric-loader-0.17.2-1.21.8 started for player Steve", log.Text);
            }
        }

        [Fact]
        public void NewerModVersionReplacesTheOldJar()
        {
            string old = Path.Combine(ModsFolder, "sodium-fabric-0.7.0+mc1.21.8.jar"), newer = Path.Combine(ModsFolder, "sodium-fabric-0.7.1+mc1.21.8.jar");
            PutSodium(old);
            var sodium = standIns.Services.Mods["AANobbMI"].Versions;
            var release = new ModVersion { Number = "0.7.1+mc1.21.8", GameVersion = "1.21.8", Loader = "fabric" };
            // Inserted at index 0 so 0.7.1 comes before 0.7.0 in the mod's version list; the
            // launch must then swap the old jar for the newer one.
            sodium.Insert(0, release);
            try
            {
                using (var log = new ConsoleLog())
                using (var ui = PressPlay())
                {
                    Wait.Until(() => log.Text.Contains("Minecraft process started"), 180);
                    Assert.False(File.Exists(old));
                    Assert.True(File.Exists(newer));
                }
            }
            finally
            {
                // Restores the list to 0.7.0 only for later tests; the old jar was already removed
                // by the launch.
                sodium.Remove(release);
                File.Delete(newer);
            }
        }

        // The Fabric loader stops at once when two jars hold the same mod.
        [Fact]
        public void GameThatStopsAtOnceShowsItsErrors()
        {
            // A second copy of the same mod under another file name.
            string copy = Path.Combine(ModsFolder, "sodium-copy.jar");
            PutSodium(copy);
            try
            {
                using (var ui = PressPlay())
                    Assert.StartsWith("Minecraft s'est arrêté (code 1):\nDuplicate mod sodium: ", ui.CloseMessageBox(180));
            }
            finally { File.Delete(copy); }
        }

        [Fact]
        public void ModWithoutAVersionForTheGameIsLeftOutWithCode260()
        {
            var voiceChat = standIns.Services.Mods["9eGKb6K1"].Versions;
            // ToList keeps the removed entries so finally can add them back; a lazy query would be
            // empty once they are gone.
            var forTheGame = voiceChat.Where(v => v.GameVersion == "1.21.8").ToList();
            voiceChat.RemoveAll(forTheGame.Contains);
            try
            {
                using (var ui = PressPlay())
                    Assert.Equal("Attention: l'installation de Simple Voice Chat à échoué: Could not find a compatible Simple Voice Chat mod version for Minecraft 1.21.8"
                        + "\nMinecraft va se lancer sans Simple Voice Chat. (Code: 260)", ui.CloseMessageBox(180));
            }
            finally { voiceChat.AddRange(forTheGame); }
        }

        [Fact]
        public void NoJavaStopsWithCode279()
        {
            string path = Environment.GetEnvironmentVariable("PATH"), javaHome = Environment.GetEnvironmentVariable("JAVA_HOME");
            // With PATH holding only the fixture's Home and JAVA_HOME cleared, the launcher finds
            // no Java, as the message checks.
            Environment.SetEnvironmentVariable("PATH", standIns.Home);
            Environment.SetEnvironmentVariable("JAVA_HOME", null);
            try
            {
                using (var ui = PressPlay())
                    Assert.Equal("Java non trouvé! Veuillez installer Java sur votre ordinateur. (Code: 279)", ui.CloseMessageBox(180));
            }
            finally
            {
                // Setting null deletes a variable, so one that was unset before stays unset.
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("JAVA_HOME", javaHome);
            }
        }
    }
}
