/*
 * Fetches the plans list as soon as it is constructed, using the auth and device tokens from
 * UserConfig.Current. On success the plans go into Subscriptions, whose setter raises
 * PropertyChanged so bound views refresh. On failure, CloseRequest is raised with an
 * OperationResultEventArgs holding the failed result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Models.Requests;
using SELRIZA.ApiClient.Models.Responses;
using SELRIZA.Core;
using SELRIZA.Models;

namespace SELRIZA.ViewModels
{
    /// <summary>
    /// Loads the plans for SubscriptionsPopup; a failed call asks the popup to close with the result.
    /// </summary>
    public class SubscriptionsPopupViewModel : INotifyPropertyChanged, ICloseable
    {
        private IEnumerable<ApiPlansListVersion2Response.InnerData> _subscriptions;

        /// <summary>
        /// The load only starts here, so the constructor returns before any plans have arrived.
        /// </summary>
        public SubscriptionsPopupViewModel()
        {
            LoadSubscriptions();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler CloseRequest;

        public IEnumerable<ApiPlansListVersion2Response.InnerData> Subscriptions
        {
            get => _subscriptions;
            private set
            {
                _subscriptions = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Subscriptions)));
            }
        }

        /// <summary>
        /// Nothing awaits this method. Client returns an error status or an HttpRequestException
        /// inside the result rather than throwing, and this method reads it from there.
        /// </summary>
        private async void LoadSubscriptions()
        {
            var result = await new Client().ApiPlansListVersion2Async(new ApiPlansListVersion2Request
            {
                Authorization = UserConfig.Current.AuthToken,
                Body = new ApiPlansListVersion2Request.InnerBody
                {
                    DeviceToken = UserConfig.Current.DeviceToken
                }
            });

            if (result.IsSuccess)
            {
                // Data is the plan list parsed from the response's data array.
                Subscriptions = result.Result.Data;
            }
            else
            {
                CloseRequest?.Invoke(this, new OperationResultEventArgs(result));
            }
        }
    }
}
