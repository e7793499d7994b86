/*
 * Checks a configured release endpoint for a newer launcher build and, on request, downloads it
 * and hands off to a batch script that swaps the executable. CheckForUpdatesAsync fetches the
 * release JSON, reads the tag, the first asset URL and the notes, and compares the tag with the
 * running assembly version. It returns the result and also raises UpdateCheckCompleted with it.
 * DownloadAndInstallUpdateAsync streams the file into an Update folder next to the executable,
 * writes updater.bat beside it, starts the script and exits the process so the script can
 * overwrite the running file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Reflection;
using System.Configuration;
using Newtonsoft.Json.Linq;

namespace MedievalSMP
{
    internal class AutoUpdate
    {
        /// <summary>
        /// Read once per process from the "UpdateUrl" app setting; the response must carry tag_name
        /// and assets[0].browser_download_url, or the check reports failure.
        /// </summary>
        private static readonly string GITHUB_API_URL = ConfigurationManager.AppSettings["UpdateUrl"];
        private const string UPDATE_FOLDER = "Update";

        private readonly string currentVersion;
        private readonly string applicationPath;
        private readonly string applicationName;

        public event EventHandler<UpdateEventArgs> UpdateCheckCompleted;
        public event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;
        public event EventHandler<string> StatusChanged;

        public AutoUpdate()
        {
            currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // The full path is what the script copies over; the bare file name serves as the
            // taskkill image name.
            applicationPath = Assembly.GetExecutingAssembly().Location;
            applicationName = Path.GetFileName(applicationPath);
        }

        public async Task<UpdateCheckResult> CheckForUpdatesAsync()
        {
            try
            {
                OnStatusChanged("Checking for updates...");

                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "MedievalSMP-Launcher/1.0");
                    var response = await httpClient.GetStringAsync(GITHUB_API_URL);

                    // Each extractor parses the whole response on its own and returns "" for a
                    // missing key or unparseable JSON, so a bad payload lands in the failure
                    // branch below instead of throwing.
                    string latestVersion = ExtractJsonValue(response, "tag_name");
                    string downloadUrl = ExtractDownloadUrl(response);
                    string releaseNotes = ExtractJsonValue(response, "body");

                    if (string.IsNullOrEmpty(latestVersion) || string.IsNullOrEmpty(downloadUrl))
                    {
                        var errorResult = new UpdateCheckResult
                        {
                            Success = false,
                            ErrorMessage = "Unable to retrieve update information from GitHub"
                        };
                        // UpdateCheckCompleted is raised on every exit path (success, missing data
                        // or exception), so subscribers need not await the task.
                        OnUpdateCheckCompleted(errorResult);
                        return errorResult;
                    }

                    // A tag like "v1.3.0" becomes "1.3.0" so System.Version can parse it.
                    string normalizedLatestVersion = latestVersion.TrimStart('v');
                    string normalizedCurrentVersion = currentVersion.TrimStart('v');

                    Console.WriteLine($"Current version: {normalizedCurrentVersion}");
                    Console.WriteLine($"Latest version: {normalizedLatestVersion}");

                    var result = new UpdateCheckResult
                    {
                        Success = true,
                        CurrentVersion = normalizedCurrentVersion,
                        LatestVersion = normalizedLatestVersion,
                        DownloadUrl = downloadUrl,
                        ReleaseNotes = releaseNotes,
                        UpdateAvailable = IsNewerVersion(normalizedCurrentVersion, normalizedLatestVersion)
                    };

                    OnUpdateCheckCompleted(result);
                    return result;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Update check failed: " + ex.Message);
                var errorResult = new UpdateCheckResult
                {
                    Success = false,
                    ErrorMessage = ex.Message
                };
                OnUpdateCheckCompleted(errorResult);
                return errorResult;
            }
        }

        public async Task<bool> DownloadAndInstallUpdateAsync(string downloadUrl, string version)
        {
            try
            {
                OnStatusChanged("Preparing update download...");

                // Update-Ordner im Anwendungsverzeichnis erstellen
                string updateDir = Path.Combine(Path.GetDirectoryName(applicationPath), UPDATE_FOLDER);
                Directory.CreateDirectory(updateDir);

                // Only letters, digits, '.', '-' and '_' survive, so the version cannot leave the
                // Update folder through the file name; e.g. "v1.3 beta" gives
                // "Update-v1.3beta.exe", and null gives "Update-.exe".
                string safeVersion = new string((version ?? "").Where(c => char.IsLetterOrDigit(c) || c == '.' || c == '-' || c == '_').ToArray());
                string updateFilePath = Path.Combine(updateDir, $"Update-{safeVersion}.exe");

                OnStatusChanged("Downloading update...");

                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "MedievalSMP-Launcher/1.0");

                    // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                    // streamed in chunks with progress instead of being buffered whole.
                    using (var response = await httpClient.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead))
                    {
                        response.EnsureSuccessStatusCode();

                        // Without a Content-Length header the total is -1 and no progress events
                        // are raised.
                        var totalBytes = response.Content.Headers.ContentLength ?? -1L;
                        var downloadedBytes = 0L;
                        var buffer = new byte[8192];

                        using (var contentStream = await response.Content.ReadAsStreamAsync())
                        using (var fileStream = new FileStream(updateFilePath, FileMode.Create, FileAccess.Write))
                        {
                            int bytesRead;
                            while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                            {
                                await fileStream.WriteAsync(buffer, 0, bytesRead);
                                downloadedBytes += bytesRead;

                                if (totalBytes > 0)
                                {
                                    // Multiplying before dividing keeps integer precision:
                                    // 1,048,576 of 4,194,304 bytes gives 104,857,600 / 4,194,304 =
                                    // 25.
                                    int progressPercentage = (int)((downloadedBytes * 100) / totalBytes);
                                    OnDownloadProgressChanged(new DownloadProgressEventArgs
                                    {
                                        ProgressPercentage = progressPercentage,
                                        DownloadedBytes = downloadedBytes,
                                        TotalBytes = totalBytes
                                    });
                                }
                            }
                        }
                    }
                }

                OnStatusChanged("Download complete! Preparing to install...");

                // Updater-Skript erstellen, das die Anwendung nach Abschluss aktualisiert und neu startet
                CreateUpdaterScript(updateFilePath);

                OnStatusChanged("Update ready. Launching updater...");

                // Updater starten und aktuelle Anwendung beenden
                LaunchUpdater();

                // LaunchUpdater ends the process with Environment.Exit, so once the updater starts
                // this line is not reached; callers only ever see false, from the catch.
                return true;
            }
            catch (Exception ex)
            {
                OnStatusChanged($"Update failed: {ex.Message}");
                Console.WriteLine("Update failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// LaunchUpdater starts the script from this same fixed path, so this method must run
        /// first.
        /// </summary>
        private void CreateUpdaterScript(string updateFilePath)
        {
            string updaterPath = Path.Combine(Path.GetDirectoryName(applicationPath), "updater.bat");

            // The script waits, force-kills the launcher by image name, waits again and copies the
            // download over the executable. On success it restarts the launcher, removes the
            // Update folder and deletes itself via %~f0; on failure it pauses. Doubled quotes are
            // verbatim-string escapes that keep paths with spaces quoted.
            string updaterContent = $@"
@echo off
echo Updating {applicationName}...
timeout /t 3 /nobreak > nul
taskkill /f /im ""{applicationName}"" > nul 2>&1
timeout /t 2 /nobreak > nul
copy /y ""{updateFilePath}"" ""{applicationPath}""
if %errorlevel% equ 0 (
    echo Update successful!
    start """" ""{applicationPath}""
    rmdir /s /q ""{Path.GetDirectoryName(updateFilePath)}""
    del ""%~f0""
) else (
    echo Update failed!
    pause
)
";
            File.WriteAllText(updaterPath, updaterContent);
        }

        private void LaunchUpdater()
        {
            string updaterPath = Path.Combine(Path.GetDirectoryName(applicationPath), "updater.bat");

            var startInfo = new ProcessStartInfo
            {
                FileName = updaterPath,
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            // The script runs through the shell, detached from this process, and its initial
            // timeout gives this process time to exit before the copy.
            Process.Start(startInfo);

            // Aktuelle Anwendung beenden, damit der Updater sie ersetzen kann
            Environment.Exit(0);
        }

        private bool IsNewerVersion(string currentVersion, string latestVersion)
        {
            try
            {
                Version current = new Version(currentVersion);
                Version latest = new Version(latestVersion);
                return latest > current;
            }
            catch
            {
                return string.Compare(currentVersion, latestVersion, StringComparison.OrdinalIgnoreCase) < 0;
            }
        }

        private string ExtractJsonValue(string json, string key)
        {
            try
            {
                return (string)JObject.Parse(json)[key] ?? "";
            }
            catch
            {
                return "";
            }
        }

        private string ExtractDownloadUrl(string json)
        {
            try
            {
                // Only the first asset is used; an empty asset list yields "".
                return (string)JObject.Parse(json).SelectToken("assets[0].browser_download_url") ?? "";
            }
            catch
            {
                return "";
            }
        }

        protected virtual void OnUpdateCheckCompleted(UpdateCheckResult result)
        {
            UpdateCheckCompleted?.Invoke(this, new UpdateEventArgs { Result = result });
        }

        protected virtual void OnDownloadProgressChanged(DownloadProgressEventArgs args)
        {
            DownloadProgressChanged?.Invoke(this, args);
        }

        protected virtual void OnStatusChanged(string status)
        {
            Console.WriteLine($"[AutoUpdate] {status}");
            StatusChanged?.Invoke(this, status);
        }
    }

    // Ereignis-Argumentklassen für Update-Vorgänge
    public class UpdateEventArgs : EventArgs
    {
        public UpdateCheckResult Result { get; set; }
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Truncated integer percent of DownloadedBytes over TotalBytes; TotalBytes is always
        /// positive here because the event fires only when the length is known.
        /// </summary>
        public int ProgressPercentage { get; set; }
        public long DownloadedBytes { get; set; }
        public long TotalBytes { get; set; }
    }

    /// <summary>
    /// When Success is false only ErrorMessage is set; otherwise UpdateAvailable decides whether
    /// DownloadUrl should go to DownloadAndInstallUpdateAsync.
    /// </summary>
    public class UpdateCheckResult
    {
        public bool Success { get; set; }
        public string CurrentVersion { get; set; }
        public string LatestVersion { get; set; }
        public bool UpdateAvailable { get; set; }
        public string DownloadUrl { get; set; }
        public string ReleaseNotes { get; set; }
        public string ErrorMessage { get; set; }
    }
}
