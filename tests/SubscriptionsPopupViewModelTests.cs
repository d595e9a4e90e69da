/*
 * Tests SubscriptionsPopupViewModel, which requests the plans on its own once constructed, against
 * a TestApiServer on loopback. The server is held until the event handler is attached, so the
 * answer cannot arrive before the test subscribes. Each test then waits up to 5 seconds for the
 * event. The "API" collection runs these tests one after another, since they change the shared
 * Client.BaseAddress and UserConfig tokens.
 */
using System.Linq;
using System.Threading.Tasks;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Exceptions;
using SELRIZA.Core;
using SELRIZA.Models;
using SELRIZA.ViewModels;
using Xunit;

namespace SELRIZA.Tests
{
    [Collection("API")]
    public class SubscriptionsPopupViewModelTests
    {
        public SubscriptionsPopupViewModelTests()
        {
            // Both tokens go into the request: the test checks the auth token in the Authorization
            // header and the device token in the body.
            UserConfig.Current.AuthToken = "auth-token";
            UserConfig.Current.DeviceToken = "device-token";
        }

        [Fact]
        public async Task LoadsThePlansAsSubscriptions_WithTheUsersTokens()
        {
            using (var server = new TestApiServer(200, "{\"data\":[{\"uuid\":\"monthly\"},{\"uuid\":\"yearly\"}]}", held: true))
            {
                Client.BaseAddress = server.Address;
                var loaded = new TaskCompletionSource<bool>();

                var viewModel = new SubscriptionsPopupViewModel();
                // Any property change counts as the plans having loaded.
                viewModel.PropertyChanged += (s, e) => loaded.TrySetResult(true);
                server.Release();
                // If the 5-second delay finishes first, WhenAny returns it and Assert.Same fails
                // instead of the test hanging.
                Assert.Same(loaded.Task, await Task.WhenAny(loaded.Task, Task.Delay(5000)));

                Assert.Equal(new[] { "monthly", "yearly" }, viewModel.Subscriptions.Select(plan => plan.Uuid));
                Assert.Equal("auth-token", server.Authorization);
                Assert.Equal("{\"device_token\":\"device-token\"}", server.Body);
            }
        }

        [Fact]
        public async Task FailedCall_RaisesCloseRequestWithTheFailedResult()
        {
            using (var server = new TestApiServer(401, "{\"msg\":\"Token expired\"}", held: true))
            {
                Client.BaseAddress = server.Address;
                var closed = new TaskCompletionSource<OperationResultEventArgs>();

                var viewModel = new SubscriptionsPopupViewModel();
                viewModel.CloseRequest += (s, e) => closed.TrySetResult((OperationResultEventArgs)e);
                server.Release();
                Assert.Same(closed.Task, await Task.WhenAny(closed.Task, Task.Delay(5000)));

                var result = (await closed.Task).Result;
                Assert.False(result.IsSuccess);
                // The "msg" field of the 401 body becomes the RequestException message.
                Assert.Equal("Token expired", Assert.IsType<RequestException>(result.Exception).Message);
                // On failure Subscriptions stays null rather than becoming an empty list.
                Assert.Null(viewModel.Subscriptions);
            }
        }
    }
}
