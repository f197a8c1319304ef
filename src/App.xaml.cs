/*
 * Starts the keypad application. It sets up Serilog logging, then reads a remote JSON version
 * file; if a newer version is listed, it downloads and launches that installer and shuts down.
 * Otherwise it hooks unhandled-exception reporting and makes sure SimConnect.dll sits beside the
 * executable. It then builds the Ninject kernel from ContainerBindings and opens either a
 * standalone keypad for a .json layout argument or the main window. Every download goes through
 * ImpatientWebClient with a ten-second timeout, and the kernel kept in mContainer is disposed on
 * exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using Ninject;
using Newtonsoft.Json;
using BelnoBex.FlightSimulation.FsKeypad.Commands;
using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using BelnoBex.FlightSimulation.FsKeypad.Simulator;
using BelnoBex.FlightSimulation.FsKeypad.Ui.Windows;
using Serilog;

namespace BelnoBex.FlightSimulation.FsKeypad
{
    public partial class App : Application
    {
        /// <summary>
        /// Timeout in seconds for every request made through ImpatientWebClient.
        /// </summary>
        private const int WEB_CLIENT_TIMEOUT = 10;
        /// <summary>
        /// CheckForUpdates expects this file to hold a JSON object with string properties
        /// latestVersion and downloadUrl.
        /// </summary>
        private const string VERSION_CHECK_JSON_URL = "https://fskeypad.example/LatestVersion-ED37C56D-C0B9-4BA0-BF8C-747D38BFA294.json";

        /// <summary>
        /// Only created once the update and library checks have passed, so it is still null when
        /// startup ends early; OnExit relies on the null-conditional dispose for that case.
        /// </summary>
        private IKernel mContainer;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Both Log.txt and SimConnect.dll are resolved against the executable's folder rather
            // than the current working directory.
            string startupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Logging is configured first so that the version check and any later startup failure
            // are recorded.
            SetupLogging(e.Args, startupPath);

            Log.Information("{Product} version {Version} starting up",
                GetType().Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product,
                GetType().Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion);

            // True means a newer installer has already been started, so startup stops here without
            // creating the kernel or any window.
            if (CheckForUpdates(e.Args))
            {
                Shutdown();
                return;
            }

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // On failure the method has already shown the error and requested Shutdown(1), so
            // returning is all that is left.
            if (!DownloadSimConnectClientLibrary(startupPath))
            {
                return;
            }

            // The kernel must exist before CreateWindow, which resolves every window and service
            // from it.
            mContainer = new StandardKernel(new ContainerBindings());
            CreateWindow(e.Args);
        }

        private void SetupLogging(string[] args, string startupPath)
        {
            string logPath = Path.Combine(startupPath, "Log.txt");

            // Passing debug in any letter case on the command line lowers the minimum level to
            // Debug; otherwise Serilog's default Information level applies.
            var setupDebug = args.Contains("debug", StringComparer.OrdinalIgnoreCase);

            // Each log file is capped at 1073741824 bytes (1 GiB), and at most 7 files are kept.
            var logConfig = new LoggerConfiguration()
                .WriteTo.Console()
                .WriteTo.File(logPath,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: 1073741824,
                    retainedFileCountLimit: 7);

            if (setupDebug)
            {
                logConfig = logConfig.MinimumLevel.Debug();
            }

            Log.Logger = logConfig.CreateLogger();
        }

        private class ImpatientWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                // WebRequest.Timeout is in milliseconds, so 10 seconds becomes 10000.
                w.Timeout = (int)TimeSpan.FromSeconds(WEB_CLIENT_TIMEOUT).TotalMilliseconds;
                return w;
            }
        }

        /// <summary>
        /// Returns true only after a newer installer has been downloaded and started. Network
        /// errors, a missing key, a malformed version string or a failed installer download are all
        /// logged and turned into false, so startup carries on.
        /// </summary>
        private bool CheckForUpdates(string[] args)
        {
            using var webClient = new ImpatientWebClient();

            try
            {
                Log.Information("Fetching latest version information");
                string json = webClient.DownloadString(VERSION_CHECK_JSON_URL);

                var executingVersion = Assembly.GetExecutingAssembly().GetName().Version;
                var versionInfo = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                // A missing key throws KeyNotFoundException and an unparseable value throws
                // FormatException; both end in the catch below.
                var latestVersion = new Version(versionInfo["latestVersion"]);
                string downloadUrl = versionInfo["downloadUrl"];
                
                Log.Information("Latest version is {LatestVersion}, executing version is {ExecutingVersion}",
                    latestVersion,
                    executingVersion);

                if (executingVersion < latestVersion)
                {
                    InstallNewVersion(downloadUrl, args);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error checking for updates");
            }

            return false;
        }

        /// <summary>
        /// Saves the installer in the temp folder under the URL's last path segment, then starts it
        /// with the current arguments; any exception propagates to CheckForUpdates.
        /// </summary>
        private void InstallNewVersion(string url, string[] args)
        {
            var uri = new Uri(url);
            var filename = uri.Segments.Last();
            var tempPath = Path.Combine(Path.GetTempPath(), filename);

            using var webClient = new ImpatientWebClient();
            Log.Information("Downloading latest version installer from {DownloadUrl}", url);
            Log.Debug("Temp file path is {TempFilePath}", tempPath);
            webClient.DownloadFile(uri, tempPath);
            // Quotes every argument after IsAutoUpdate; for example, args debug and a b.json give
            // IsAutoUpdate "debug" "a b.json".
            var argString = $"IsAutoUpdate \"{string.Join("\" \"", args)}\"".Trim();
            Process.Start(tempPath, argString);
        }

        /// <summary>
        /// Downloads the library only when no file of that name exists yet, so an existing file is
        /// never replaced. Any failure shows a message, requests exit code 1 and returns false.
        /// </summary>
        private bool DownloadSimConnectClientLibrary(string startupPath)
        {
            try
            {
                string libraryPath = Path.Combine(startupPath, "SimConnect.dll");
                if (!File.Exists(libraryPath))
                {
                    using (var webClient = new ImpatientWebClient())
                    {
                        webClient.DownloadFile("https://fskeypad.example/Assets/Files/SimConnect.dll", libraryPath);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error downloading SimConnect client library: " + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Shutdown(1);
                return false;
            }
        }

        private void CreateWindow(string[] args)
        {
            // The first argument ending in .json, in any letter case, selects standalone mode;
            // other arguments are ignored here.
            string standaloneKeypadLayout = args.FirstOrDefault(a => a.EndsWith(".json", StringComparison.OrdinalIgnoreCase));
            if (!String.IsNullOrEmpty(standaloneKeypadLayout))
            {
                try
                {
                    var layout = mContainer.Get<ILayoutRepository>().Load(standaloneKeypadLayout);
                    var window = mContainer.Get<IKeypadWindowFactory>().CreateKeypadWindow(layout, false);
                    window.Show();
                }
                catch (Exception e)
                {
                    MessageBox.Show("Error loading keypad layout: " + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Exit code 2 marks a layout load failure, apart from code 1 for the library
                    // download.
                    Shutdown(2);
                }
            }
            else
            {
                // Resolved through the kernel so that its constructor dependencies are injected.
                var mainWindow = mContainer.Get<MainWindow>();
                mainWindow.Show();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            mContainer?.Dispose();
            base.OnExit(e);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only thrown objects that are Exception instances are reported.
            if (!(e.ExceptionObject is Exception ex)) { return; }

            MessageBox.Show("An error has occurred. Please refer to the log file for details. The error is: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            Log.Error(ex, "Unhandled exception");
        }
    }
}
