using System;
using System.IO;
using System.Threading.Tasks;
using StandIns;
using Xunit;

namespace MedievalSMP.Tests
{
    [Collection("Launcher")]
    public class AutoUpdateTests : IDisposable
    {
        private static readonly Type AutoUpdate = typeof(Launcher).Assembly.GetType("MedievalSMP.AutoUpdate");
        private readonly StandInsFixture standIns;

        public AutoUpdateTests(StandInsFixture standIns) { this.standIns = standIns; }

        /// <summary>
        /// Activator may use a non-public constructor. Result blocks, and any failure of the task
        /// reaches the test wrapped in an AggregateException.
        /// </summary>
        private static T Call<T>(string method, params object[] args) =>
            ((Task<T>)AutoUpdate.GetMethod(method).Invoke(Activator.CreateInstance(AutoUpdate, true), args)).Result;

        [Theory]
        [InlineData("v1.1.0", true)]
        [InlineData("v1.0.0", false)]
        public void LatestReleaseIsAnUpdateOnlyWhenNewer(string tag, bool available)
        {
            standIns.Services.ReleaseTag = tag;
            var result = Call<UpdateCheckResult>("CheckForUpdatesAsync");
            Assert.True(result.Success);
            Assert.Equal(available, result.UpdateAvailable);
            Assert.Equal(Services.ReleaseNotes(tag), result.ReleaseNotes);
            Assert.Equal($"http://127.0.0.1:48765/Zentazo/MedievalSMP/releases/download/{tag}/MedievalSMP.Launcher.exe", result.DownloadUrl);
        }

        // Launching updater.bat is Windows' part: Mono refuses it, so the method returns false.
        [Fact]
        public void DownloadWritesTheUpdateAndItsUpdater()
        {
            standIns.Services.ReleaseTag = "v1.1.0";
            string exe = AutoUpdate.Assembly.Location, update = Path.Combine(Path.GetDirectoryName(exe), "Update", "Update-1.1.0.exe");
            Assert.False(Call<bool>("DownloadAndInstallUpdateAsync", "http://127.0.0.1:48765/Zentazo/MedievalSMP/releases/download/v1.1.0/MedievalSMP.Launcher.exe", "1.1.0"));
            Assert.Equal(Services.ReleaseAsset("v1.1.0"), File.ReadAllBytes(update));
            Assert.Contains($"copy /y \"{update}\" \"{exe}\"", File.ReadAllText(Path.Combine(Path.GetDirectoryName(exe), "updater.bat")));
        }

        public void Dispose() => standIns.RemoveUpdate();
    }
}
