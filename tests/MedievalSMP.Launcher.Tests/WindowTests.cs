/*
 * Starts the launcher two ways: through the assembly's entry point with no arguments, and as a
 * window on an offline session. The first checks that a newer release tag makes it download an
 * update next to the assembly and then open with no session. The second compares the shown images
 * with the embedded resources and presses on two backgrounds, where any exception fails the test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CmlLib.Core.Auth;
using Xunit;

namespace MedievalSMP.Tests
{
    [Collection("Launcher")]
    public class WindowTests
    {
        private readonly StandInsFixture standIns;

        public WindowTests(StandInsFixture standIns) { this.standIns = standIns; }

        // The updater that the start launches is refused by Mono, so the start goes on to the window.
        [Fact]
        public void StartFetchesANewerReleaseThenOpensTheWindowWithNoSession()
        {
            var main = typeof(Launcher).Assembly.EntryPoint;
            string folder = Path.GetDirectoryName(main.DeclaringType.Assembly.Location);
            // A tag above the current version, so the start fetches an update named from the tag
            // without its leading v.
            standIns.Services.ReleaseTag = "v1.1.0";
            try
            {
                using (var ui = new Ui(() => main.Invoke(null, new object[] { new string[0] })))
                {
                    Assert.Equal("Utilisateur non connecté.", ui.CloseMessageBox());
                    Assert.Null(ui.Field<MSession>("currentSession"));
                }
                Assert.True(File.Exists(Path.Combine(folder, "Update", "Update-1.1.0.exe")));
            }
            finally { standIns.RemoveUpdate(); }
        }

        [Fact]
        public void WindowShowsTheArtAndIsDraggedByItsBackground()
        {
            using (var ui = new Ui(() => new Launcher(MSession.CreateOfflineSession("Steve"))))
            {
                // The resources class and its properties are not public, so they are read through
                // reflection with NonPublic and Static.
                var resources = typeof(Launcher).Assembly.GetType("MedievalSMP.Properties.Resources");
                foreach (var (control, resource) in new[] { ("LauncherBackground", "LauncherBackground"), ("LauncherLogo", "MedievalSMPLogo") })
                {
                    var expected = (Bitmap)resources.GetProperty(resource, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    var shown = ui.Invoke(() => (Bitmap)ui.Field<PictureBox>(control).Image);
                    Assert.Equal(expected.Size, shown.Size);
                    // Size plus the top-left pixel is enough to tell the two images apart from
                    // anything else shown.
                    Assert.Equal(expected.GetPixel(0, 0), ui.Invoke(() => shown.GetPixel(0, 0)));
                }

                // A left press at 10,10 on each background.
                var press = new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0);
                ui.Raise(ui.Field<Control>("LauncherBackground"), "OnMouseDown", press);
                ui.Raise(ui.Field<Control>("PlayerAuthGradientBackground"), "OnMouseDown", press);
            }
        }
    }
}
