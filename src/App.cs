/*
 * Installs the global error handlers, runs the license check, then opens the main window; the
 * handlers are attached first so later failures reach them.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using SafirLicenseCore;

namespace SafirKuyum
{
    public class App : Application
    {
        public static bool IsDarkTheme { get; private set; }
        public static void SetTheme(bool isDarkTheme) { IsDarkTheme = isDarkTheme; }
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherUnhandledException += (s, ex) => {
                // Marking the error handled keeps the app running after the message is shown.
                ex.Handled = true;
                MessageBox.Show("Beklenmedik bir hata oluştu:\n\n" + ex.Exception.Message + "\n\nUygulama çalışmaya devam edecek.", "Safir – Hata", MessageBoxButton.OK, MessageBoxImage.Error);
            };
            // Faulted tasks that nobody awaited are swallowed here without any message.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, ex) => { ex.SetObserved(); };
            SafirLicense.ValidateLicenseAtStartup("SafirKuyum", "2.6.0");
            new MainWindow().Show();
        }
    }
}
