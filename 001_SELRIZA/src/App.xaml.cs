/*
 * Starts the app: takes the API base address from app settings, shows the subscriptions popup as a
 * modal dialog that reports errors in a message box, and shuts down once it closes.
 */
using System.Configuration;
using System.Windows;
using SELRIZA.ApiClient;
using SELRIZA.Views;

namespace SELRIZA
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A missing setting keeps Client's current address.
            Client.BaseAddress = ConfigurationManager.AppSettings["ApiBaseAddress"] ?? Client.BaseAddress;

            var popup = new SubscriptionsPopup
            {
                ErrorOccurred = message => MessageBox.Show(message, "SELRIZA")
            };
            popup.ShowDialog();

            Shutdown();
        }
    }
}
