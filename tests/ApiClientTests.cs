/*
 * Checks Client against a local TestApiServer: what a successful plans call sends and parses, how
 * an error status becomes a RequestException, and how a transport failure comes back. A theory
 * also checks how RequestException picks its message from the raw response.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Exceptions;
using SELRIZA.ApiClient.Models.Requests;
using Xunit;

namespace SELRIZA.Tests
{
    // Client.BaseAddress is one setting for the process.
    [Collection("API")]
    public class ApiClientTests
    {
        [Fact]
        public async Task PlansList_SendsHeaderAndBody_ParsesThePlans()
        {
            // The snake_case keys in this JSON show bill_period_index landing in BillPeriodIndex
            // in the asserts below.
            using (var server = new TestApiServer(200, "{\"msg\":\"OK\",\"data\":[{\"uuid\":\"monthly\",\"price\":\"9.99\",\"bill_period_index\":1}]}"))
            {
                Client.BaseAddress = server.Address;

                var result = await new Client().ApiPlansListVersion2Async(PlansRequest());

                Assert.True(result.IsSuccess);
                var plan = result.Result.Data.Single();
                Assert.Equal("monthly", plan.Uuid);
                Assert.Equal(1, plan.BillPeriodIndex);
                Assert.Equal("/api/v2/plans/list", server.Path);
                Assert.Equal("auth-token", server.Authorization);
                // The body is the [Body] member serialized on its own, with DeviceToken named
                // device_token.
                Assert.Equal("{\"device_token\":\"device-token\"}", server.Body);
            }
        }

        [Fact]
        public async Task PlansList_ErrorStatus_FailsWithRequestExceptionCarryingServerMessage()
        {
            using (var server = new TestApiServer(401, "{\"msg\":\"Token expired\"}"))
            {
                Client.BaseAddress = server.Address;

                var result = await new Client().ApiPlansListVersion2Async(PlansRequest());

                Assert.False(result.IsSuccess);
                var exception = Assert.IsType<RequestException>(result.Exception);
                Assert.Equal("Token expired", exception.Message);
                Assert.Equal(HttpStatusCode.Unauthorized, exception.ResponseStatusCode);
                // RawRequest joins the method, URI and body, so the body's device token appears in
                // it.
                Assert.Contains("device-token", exception.RawRequest);
            }
        }

        [Fact]
        public async Task PlansList_TransportFailure_FailsWithItsException()
        {
            // FreeAddress must give an address where the call fails in transport. Client returns
            // that HttpRequestException in the result instead of throwing.
            Client.BaseAddress = TestApiServer.FreeAddress();

            var result = await new Client().ApiPlansListVersion2Async(PlansRequest());

            Assert.False(result.IsSuccess);
            Assert.IsType<HttpRequestException>(result.Exception);
        }

        /// <summary>
        /// A msg that is only whitespace does not count, so the whole raw text becomes the message,
        /// just as it does for text that is not JSON.
        /// </summary>
        [Theory]
        [InlineData("{\"msg\":\"Token expired\"}", "Token expired")]
        [InlineData("{\"msg\":\" \"}", "{\"msg\":\" \"}")]
        [InlineData("Bad gateway", "Bad gateway")]
        public void RequestException_TakesMsgFromJson_ElseTheRawText(string rawResponse, string message)
        {
            var exception = new RequestException("request", rawResponse, HttpStatusCode.BadGateway);

            Assert.Equal(message, exception.Message);
            Assert.Equal(rawResponse, exception.RawResponse);
        }

        /// <summary>
        /// Every test uses the same tokens so the asserts can look for them.
        /// </summary>
        private static ApiPlansListVersion2Request PlansRequest()
        {
            return new ApiPlansListVersion2Request
            {
                Authorization = "auth-token",
                Body = new ApiPlansListVersion2Request.InnerBody { DeviceToken = "device-token" }
            };
        }
    }
}
