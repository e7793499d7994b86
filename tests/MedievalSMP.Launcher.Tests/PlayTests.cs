using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CmlLib.Core.Auth;
using Xunit;

namespace MedievalSMP.Tests
{
    [Collection("Launcher")]
    public class PlayTests
    {
        private readonly StandInsFixture standIns;

        public PlayTests(StandInsFixture standIns) { this.standIns = standIns; }

        private static Ui PressPlay()
        {
            var ui = new Ui(() => new Launcher(MSession.CreateOfflineSession("Steve")));
            ui.Raise(ui.Field<Control>("LauncherPlay"), "OnClick", EventArgs.Empty);
            return ui;
        }

        [Fact]
        public void PlayInstallsFabricAndBothModsThenStartsTheGame()
        {
            using (var log = new ConsoleLog())
            using (var ui = PressPlay())
            {
                Wait.Until(() => log.Text.Contains("STDOUT: Stopping!"), 180);
                var mods = Directory.GetFiles(Path.Combine(standIns.Home, ".minecraft", "mods")).Select(Path.GetFileName);
                Assert.Contains("sodium-fabric-0.7.0+mc1.21.8.jar", mods);
                Assert.Contains("voicechat-fabric-1.21.8-2.5.36.jar", mods);

                string arguments = Regex.Match(log.Text, "Process arguments: (.*)").Groups[1].Value;
                Assert.StartsWith($"-Xmx{ui.Call("CalculateOptimalRamAllocation")}M -cp ", arguments);
                Assert.Contains(" net.fabricmc.loader.impl.launch.knot.KnotClient --username Steve ", arguments);
                Assert.Contains("STDOUT: Minecraft fabric-loader-0.17.2-1.21.8 started for player Steve", log.Text);
            }
        }

        [Fact]
        public void ModWithoutAVersionForTheGameIsLeftOutWithCode260()
        {
            var voiceChat = standIns.Services.Mods["9eGKb6K1"].Versions;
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
            Environment.SetEnvironmentVariable("PATH", standIns.Home);
            Environment.SetEnvironmentVariable("JAVA_HOME", null);
            try
            {
                using (var ui = PressPlay())
                    Assert.Equal("Java non trouvé! Veuillez installer Java sur votre ordinateur. (Code: 279)", ui.CloseMessageBox(180));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("JAVA_HOME", javaHome);
            }
        }
    }
}
