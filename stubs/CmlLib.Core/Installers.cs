// Stand-in for CmlLib.Core: downloads the files of a version into the game folder, skipping
// those already there, and tells its progress.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace CmlLib.Core.Installers
{
    public enum InstallerEventType { Done }

    public class InstallerProgressChangedEventArgs : EventArgs
    {
        public string Name { get; set; }
        public InstallerEventType EventType { get; set; }
        public int ProgressedTasks { get; set; }
        public int TotalTasks { get; set; }
    }

    public class ByteProgress : EventArgs
    {
        public long TotalBytes { get; set; }
        public long ProgressedBytes { get; set; }
    }

    public class GameFile
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string Url { get; set; }
        public long Size { get; set; }
    }

    public class GameInstaller
    {
        private readonly HttpClient http;

        public GameInstaller(HttpClient http) { this.http = http; }

        public event EventHandler<InstallerProgressChangedEventArgs> FileProgressChanged;
        public event EventHandler<ByteProgress> ByteProgressChanged;

        public async Task InstallAsync(IEnumerable<GameFile> files)
        {
            // A file counts as present when it exists with the listed size, or with any size when
            // none is listed; no hash is checked here, unlike CmlLib, which also compares each
            // file's SHA-1.
            var missing = files.Where(f => !File.Exists(f.Path) || (f.Size > 0 && new FileInfo(f.Path).Length != f.Size)).ToList();
            long totalBytes = missing.Sum(f => f.Size), progressedBytes = 0;
            for (int i = 0; i < missing.Count; i++)
            {
                var file = missing[i];
                byte[] data = await http.GetByteArrayAsync(file.Url);
                Directory.CreateDirectory(Path.GetDirectoryName(file.Path));
                File.WriteAllBytes(file.Path, data);
                if (file.Size == 0) totalBytes += data.Length;
                progressedBytes += data.Length;
                FileProgressChanged?.Invoke(this, new InstallerProgressChangedEventArgs { Name = file.Name, EventType = InstallerEventType.Done, ProgressedTasks = i + 1, TotalTasks = missing.Count });
                ByteProgressChanged?.Invoke(this, new ByteProgress { TotalBytes = totalBytes, ProgressedBytes = progressedBytes });
            }
        }
    }
}
