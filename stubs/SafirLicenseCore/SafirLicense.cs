// Stand-in for the Safir licence service, which cannot be had here.
// It always refuses: no key, file, setting or date makes it pass, so every start ends at its message.
using System;
using System.Windows;

namespace SafirLicenseCore
{
    public static class SafirLicense
    {
        public static void ValidateLicenseAtStartup(string appName, string version)
        {
            MessageBox.Show(appName + " " + version + " için geçerli bir lisans bulunamadı.\n\nUygulama kapatılacak.", "Safir – Lisans", MessageBoxButton.OK, MessageBoxImage.Error);
            Environment.Exit(1);
        }
    }
}
