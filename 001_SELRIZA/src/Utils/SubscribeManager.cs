/*
 * Starts a Paddle checkout for a subscription item, or asks the app's API client to upgrade an
 * existing subscription. Results go back through the OnSuccess and OnFail callbacks. The
 * constructor configures the Paddle SDK. Subscribe then hooks transaction events, swaps in an
 * empty license window, refreshes the product and opens checkout with the current user's login and
 * id. Upgrade sends the item's UUID with the user's auth token.
 */
using Newtonsoft.Json;
using PaddleSDK;
using PaddleSDK.Checkout;
using PaddleSDK.Licensing;
using PaddleSDK.Product;
using System;
using System.ServiceModel;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Models.Requests;
using SELRIZA.Localization;
using SELRIZA.Logger;
using SELRIZA.Models;

namespace SELRIZA.Utils
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SubscribeManager
    {
        private readonly string vendorId = "YOUR_PADDLE_VENDOR_ID";
        private readonly string apiKey = "YOUR_PADDLE_API_KEY";

        private readonly Client _apiClient;

        /// <summary>
        /// Must be set before Upgrade runs, because Upgrade invokes it without a null check.
        /// </summary>
        public Action<string> OnSuccess { get; set; }
        /// <summary>
        /// Must be set before Subscribe or Upgrade runs, because both invoke it directly.
        /// </summary>
        public Action<string> OnFail { get; set; }

        public SubscribeManager(Client apiClient)
        {
            _apiClient = apiClient;

            PaddleProductConfig productConfig = new PaddleProductConfig
            {
                ProductName = "Initial subscription",
                VendorName = "selriZa"
            };
            Paddle.Configure(apiKey, vendorId, "12345", productConfig);
        }

        public void Subscribe(SubscriptionItem item)
        {
            // Each Subscribe call adds these handlers again, so after several calls one
            // transaction error invokes OnFail once per registration.
            Paddle.Instance.TransactionCompleteEvent += TransactionCompleteEvent;
            Paddle.Instance.TransactionErrorEvent += TransactionErrorEvent;
            // Replaces the SDK's license window with PaddleLicenseWindow, whose methods do
            // nothing.
            Paddle.Instance.OverrideLicenseWindow<PaddleLicenseWindow>();

            try
            {
                // Builds a passthrough product from the item's FscPath with no product config.
                PaddleProduct product = PaddleProduct.CreateProduct(item.FscPath, ProductType.Passthrough, null);
                product.Refresh(success =>
                {
                    if (success == true)
                    {
                        CheckoutOptions checkoutOptions = new CheckoutOptions
                        {
                            Email = AppConfig.Current.User.Login,
                            PassThroughData = AppConfig.Current.User.UserId,
                        };

                        Paddle.Instance.ShowCheckoutWindowForProduct(product, checkoutOptions, false);
                        LoggerFacade.Log($"Subscribe successful: {product.ProductName}, details: {JsonConvert.SerializeObject(product)}, options: {JsonConvert.SerializeObject(checkoutOptions)}", type: LogType.Info);
                    }
                    else
                    {
                        throw new Exception();
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerFacade.LogException("Subscribe failed.", ex);
                OnFail(Resources.SubscriptionNotFound);
            }
        }

        /// <summary>
        /// Async void: callers can't await it or catch its exceptions, and the outcome arrives only
        /// through the callbacks.
        /// </summary>
        public async void Upgrade(SubscriptionItem item)
        {
            ApiPaddleSubscriptionUpgradeRequest request = new ApiPaddleSubscriptionUpgradeRequest
            {
                Authorization = AppConfig.Current.User.AuthToken,
                Body = new ApiPaddleSubscriptionUpgradeRequest.InnerBody
                {
                    UUID = item.Uuid
                }
            };

            // ConfigureAwait(true) resumes on the captured context, so the callbacks run there.
            var response = await _apiClient.ApiPaddleSubscriptionUpgradeAsync(request).ConfigureAwait(true);
            // Any IsSuccess other than true goes to OnFail with the server's message.
            if (response.IsSuccess == true)
            {
                OnSuccess(response.Result.Msg);
            }
            else
            {
                OnFail(response.Result.Msg);
            }
        }

        /// <summary>
        /// Completed transactions trigger no callback, so Subscribe never reports success through
        /// OnSuccess.
        /// </summary>
        private void TransactionCompleteEvent(object sender, TransactionCompleteEventArgs e)
        {
        }

        private void TransactionErrorEvent(object sender, TransactionErrorEventArgs e)
        {
            // Reports a generic localized error and ignores the details in e.
            OnFail.Invoke(Resources.SubscriptionError);
        }
    }
}
