/*
 * Checks what the window does on opening for a player: the head image drawn from the skin, the
 * message for a name with no skin, and the Discord presence it sets, which the close box must
 * close. StandInsFixture records the presence connections, and tests read them without clearing,
 * so only connections added after a test starts are checked.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CmlLib.Core.Auth;
using StandIns;
using Xunit;

namespace MedievalSMP.Tests
{
    [Collection("Launcher")]
    public class PlayerTests
    {
        private readonly StandInsFixture standIns;

        public PlayerTests(StandInsFixture standIns) { this.standIns = standIns; }

        [Fact]
        public void HeadShowsTheSkinsFaceAndReloadsOnClick()
        {
            using (var ui = new Ui(() => new Launcher(MSession.CreateOfflineSession("Steve"))))
            {
                var head = ui.Field<PictureBox>("LauncherPlayerHead");
                var image = Wait.Until(() => ui.Invoke(() => (Bitmap)head.Image));
                Assert.Equal(ui.Invoke(() => head.Size), image.Size);
                // The expected colour is the face colour the skin service holds for Steve's
                // profile id.
                var face = Services.SkinColors(Services.ProfileId("Steve")).Face.ToArgb();
                // Pixels on the diagonal at both corners and the middle all match, so the face
                // fills the whole scaled image.
                Assert.All(new[] { 0, 31, 62 }, p => Assert.Equal(face, ui.Invoke(() => image.GetPixel(p, p).ToArgb())));

                // Clearing the image first means the wait below passes only if the click loads it
                // again.
                ui.Invoke(() => head.Image = null);
                ui.Raise(head, "OnClick", EventArgs.Empty);
                Wait.Until(() => ui.Invoke(() => head.Image));
            }
        }

        [Fact]
        public void UnknownPlayerHasNoSkin()
        {
            using (var ui = new Ui(() => new Launcher(MSession.CreateOfflineSession("no such player"))))
                Assert.Equal("Aucun skin trouvé pour no such player", ui.CloseMessageBox());
        }

        [Fact]
        public void PresenceIsSetOnStartAndClosedByTheCloseBox()
        {
            // Connections opened by earlier tests are counted here and skipped below.
            int before = standIns.Discord.Connections.Count;
            Discord.Connection connection;
            using (var ui = new Ui(() => new Launcher(MSession.CreateOfflineSession("Steve"))))
            {
                connection = Wait.Until(() => standIns.Discord.Connections.Skip(before).FirstOrDefault(c => c.Activities.Count > 0));
                Assert.Equal("YOUR_DISCORD_APPLICATION_ID", connection.ClientId);
                // Single fails unless exactly one activity was sent.
                var activity = connection.Activities.Single();
                Assert.Equal("Actuellement", (string)activity["details"]);
                Assert.Equal("Entrain de jouer 🎮", (string)activity["state"]);
                Assert.Equal("large_image_key", (string)activity["assets"]["large_image"]);
                Assert.Equal("Médiéval SMP Launcher", (string)activity["assets"]["large_text"]);
                Assert.False(connection.Closed);

                ui.Raise(ui.Field<Control>("guna2ControlBox2"), "OnClick", EventArgs.Empty);
                Wait.Until(() => connection.Closed);
            }
        }
    }
}
