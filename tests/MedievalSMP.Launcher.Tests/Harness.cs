using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using StandIns;
using Xunit;

namespace MedievalSMP.Tests
{
    // The stand-ins on 127.0.0.1 (the port of App.config), the Discord socket in a temporary
    // runtime folder, a temporary home, so that the game folder is a temporary one, and the UI thread.
    public sealed class StandInsFixture : IDisposable
    {
        // Mono's WinForms hands every await's continuation to the thread of the first control made in
        // the process, so all the windows of the tests live on this one thread.
        public static readonly Control UiThread = StartUiThread();

        /// <summary>
        /// Application.Run with no form loops until the process ends; the thread is a background
        /// one, so it does not keep the test run alive.
        /// </summary>
        private static Control StartUiThread()
        {
            Control dispatcher = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                dispatcher = new Control();
                // Invoke needs a handle, so the caller waits on ready until CreateControl has made
                // it.
                dispatcher.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            // WinForms controls need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return dispatcher;
        }

        /// <summary>
        /// Tests build URLs with 48765, so this port and those URLs must change together.
        /// </summary>
        public readonly Services Services = new Services(48765);
        public readonly Discord Discord;
        public readonly string Home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "launcher-tests-" + Guid.NewGuid().ToString("N"))).FullName;

        public StandInsFixture()
        {
            // These variables are process-wide, so every test in the collection shares one home,
            // one game folder and one Discord socket.
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", Home);
            Discord = new Discord(Path.Combine(Home, "discord-ipc-0"));
        }

        // Serves the current release again and removes what an update left beside the launcher.
        public void RemoveUpdate()
        {
            Services.ReleaseTag = "v1.0.0";
            string folder = Path.GetDirectoryName(typeof(Launcher).Assembly.Location);
            if (Directory.Exists(Path.Combine(folder, "Update"))) Directory.Delete(Path.Combine(folder, "Update"), true);
            // File.Delete does not throw when the file is missing, so no existence check is
            // needed.
            File.Delete(Path.Combine(folder, "updater.bat"));
        }

        public void Dispose()
        {
            Services.Dispose();
            Discord.Dispose();
            Directory.Delete(Home, true);
        }
    }

    /// <summary>
    /// Classes in one collection share this fixture and do not run in parallel, which they rely on:
    /// one port, one Console.Out and process-wide variables.
    /// </summary>
    [CollectionDefinition("Launcher")]
    public class LauncherCollection : ICollectionFixture<StandInsFixture> { }

    // A launcher window and the thread it runs on.
    public sealed class Ui : IDisposable
    {
        private readonly Thread thread;

        // The start, run on a thread of its own with its message loop.
        public Ui(Action start)
        {
            thread = new Thread(() => start()) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Only a launcher with a handle is taken, so Invoke on it works at once.
            Launcher = Wait.Until(() => OpenForms().OfType<Launcher>().FirstOrDefault(f => f.IsHandleCreated));
        }

        // A launcher shown on the UI thread.
        public Ui(Func<Launcher> create)
        {
            // Invoke blocks until the launcher is created and shown.
            Launcher = (Launcher)StandInsFixture.UiThread.Invoke(new Func<Launcher>(() =>
            {
                var launcher = create();
                launcher.Show();
                return launcher;
            }));
        }

        public Launcher Launcher { get; }

        public T Invoke<T>(Func<T> action) => (T)Launcher.Invoke(action);
        public void Invoke(Action action) => Launcher.Invoke(action);

        // The launcher's private field or method, by name.
        public T Field<T>(string name) => (T)typeof(Launcher).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Launcher);
        /// <summary>
        /// Runs on the launcher's thread, as its private members may touch controls.
        /// </summary>
        public object Call(string method) => Invoke(() => typeof(Launcher).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Launcher, null));

        // Raises a control's event as a user's action does.
        public void Raise(Control control, string handler, EventArgs args) =>
            Invoke(() => typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args }));

        // Waits for a message box, closes it and returns its text.
        public string CloseMessageBox(int seconds = 60)
        {
            // The box is found by its type's name and its text read from a private field, so this
            // depends on those names in the WinForms in use.
            var box = Wait.Until(() => OpenForms().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"), seconds);
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            // The box is closed on its own thread.
            box.Invoke(new Action(box.Close));
            return text;
        }

        private static Form[] OpenForms()
        {
            // The collection can change while it is copied, which throws; an empty result just
            // makes the poll try again.
            try { return Application.OpenForms.Cast<Form>().ToArray(); }
            catch (InvalidOperationException) { return new Form[0]; }
        }

        public void Dispose()
        {
            // Closing an already disposed launcher would throw; thread is null when the launcher
            // was made on the shared UI thread.
            if (!Launcher.IsDisposed) Invoke(() => Launcher.Close());
            thread?.Join(10000);
        }
    }

    // What the launcher and the game it starts print, while it is open.
    public sealed class ConsoleLog : IDisposable
    {
        private readonly TextWriter original = Console.Out;
        private readonly StringWriter log = new StringWriter();
        private readonly TextWriter synchronized;

        public ConsoleLog()
        {
            // The launcher and the game's output write from other threads.
            synchronized = TextWriter.Synchronized(log);
            Console.SetOut(synchronized);
        }

        // The synchronized writer locks itself while it writes.
        public string Text { get { lock (synchronized) return log.ToString(); } }

        public void Dispose() => Console.SetOut(original);
    }

    public static class Wait
    {
        public static T Until<T>(Func<T> value, int seconds = 60) where T : class
        {
            // Polls every 50 ms on the calling thread; a null result means not yet.
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50))
                if (value() is T found) return found;
            throw new TimeoutException("Nothing came in " + seconds + " s");
        }

        /// <summary>
        /// true becomes a non-null string, so the generic poll stops.
        /// </summary>
        public static void Until(Func<bool> condition, int seconds = 60) => Until(() => condition() ? "" : null, seconds);
    }
}
