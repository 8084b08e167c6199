/*
 * Starts and ends the program. Startup configures logging, loads the saved settings and applies
 * their language and server address, loads a stored password list, then shows the welcome window
 * and the main window. Exit stops the main window's table timer and saves the settings back.
 */
using log4net;
using privaLia.Global;
using privaLia.Utils;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace privaLia
{
    public partial class App : Application
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(App));

        private GlobalSettings globalSettings;
        private MainWindow mainWindow;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            log4net.Config.XmlConfigurator.Configure();
            log.Info("Programmstart");

            globalSettings = GlobalSettingsImportExport.Load();
            // Both the current thread and the defaults for new threads get the culture, so threads
            // started later format and translate the same way as the UI thread.
            Thread.CurrentThread.CurrentCulture = globalSettings.langCulture;
            Thread.CurrentThread.CurrentUICulture = globalSettings.langCulture;
            CultureInfo.DefaultThreadCurrentCulture = globalSettings.langCulture;
            CultureInfo.DefaultThreadCurrentUICulture = globalSettings.langCulture;
            WebServices.GeneralWebService.serverUrl = globalSettings.makerServerUrl;
            FolderHelper.Level2SecurityPasswordStore.Load();

            new WelcomeWindow(false, !globalSettings.suppressVersionWarning).Show();

            mainWindow = new MainWindow(globalSettings);
            // Set explicitly because WPF takes the first window created as the main window, which
            // here would be the welcome window.
            MainWindow = mainWindow;
            mainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // These fields can still be null if startup stopped before assigning them.
            if (mainWindow != null)
            {
                mainWindow.tblCommander.StopTimer();
            }
            if (globalSettings != null)
            {
                GlobalSettingsImportExport.Save(globalSettings);
            }
            log.Info("Programmende");
            base.OnExit(e);
        }
    }
}
