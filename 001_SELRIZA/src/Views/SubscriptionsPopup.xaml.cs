/*
 * Shows a subscription purchase window and reports its outcome to the owner through three callback
 * properties. Each exit path closes the window first and then invokes one callback. A close
 * request raised by the DataContext is reported as an error.
 */
using System;
using System.Windows;
using SELRIZA.ApiClient;
using SELRIZA.Localization;
using SELRIZA.Models;

namespace SELRIZA.Views
{
    /// <summary>
    /// Interaction logic for SubscriptionsPopup.xaml
    /// </summary>
    public partial class SubscriptionsPopup : Window
    {
        public Action ClosePressed { get; set; }
        public Action<string, string> SubscriptionPurchased { get; set; }
        public Action<string> ErrorOccurred { get; set; }
        public SubscriptionsPopup()
        {
            // The DataContext is cast to ICloseable right after this call, so the markup must have
            // set it by now; otherwise the subscription fails.
            InitializeComponent();

            ((ICloseable)DataContext).CloseRequest += (s, e) =>
            {
                Close();
                // The event args are assumed to be OperationResultEventArgs carrying an exception.
                var result = ((OperationResultEventArgs)e).Result;
                ErrorOccurred?.Invoke(result.Exception.Message);
            };
        }

        /// <summary>
        /// This handler overloads Window.Close; the parameterless Close call inside it resolves to
        /// the window's own method.
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            Close();
            ClosePressed?.Invoke();
        }

        private void OnMouseUp(object sender, RoutedEventArgs e)
        {

        }

        private void OnSuccess()
        {
            Close();
            // Passes two localized strings, a title and a message.
            SubscriptionPurchased?.Invoke(SELRIZA.Localization.Resources.SubscriptionText, SELRIZA.Localization.Resources.SubscriptionSuccess);
        }

        private void OnFail(string error)
        {
            Close();
            ErrorOccurred?.Invoke(error);
        }
    }
}
