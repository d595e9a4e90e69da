using System;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;
using SELRIZA.ApiClient.Exceptions;
using SELRIZA.ApiClient.Models.Requests;
using SELRIZA.ApiClient.Models.Responses;

namespace SELRIZA.ApiClient
{
    /// <summary>
    /// Calls the SELRIZA API. A request model's [Header] members go out as HTTP headers and its
    /// [Body] member as the JSON body.
    /// </summary>
    public class Client
    {
        private const string DefaultBaseAddress = "https://vpnservice.example/";

        private static readonly HttpClient HttpClient = new HttpClient();

        /// <summary>
        /// The API's base address; the app sets it from its settings.
        /// </summary>
        public static string BaseAddress { get; set; } = DefaultBaseAddress;

        public Task<OperationResult<ApiPlansListVersion2Response>> ApiPlansListVersion2Async(ApiPlansListVersion2Request request)
        {
            return SendAsync<ApiPlansListVersion2Response>("api/v2/plans/list", request);
        }

        /// <summary>
        /// An answer that is not a success becomes a RequestException and a transport failure
        /// the exception it threw, both returned in the result.
        /// </summary>
        private static async Task<OperationResult<TResponse>> SendAsync<TResponse>(string path, object request)
        {
            using (var message = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(BaseAddress), path)))
            {
                string body = null;
                foreach (var property in request.GetType().GetProperties())
                {
                    var value = property.GetValue(request);
                    if (property.IsDefined(typeof(HeaderAttribute)) && value != null)
                    {
                        message.Headers.TryAddWithoutValidation(property.Name, value.ToString());
                    }
                    else if (property.IsDefined(typeof(BodyAttribute)))
                    {
                        body = JsonConvert.SerializeObject(value);
                        message.Content = new StringContent(body, Encoding.UTF8, "application/json");
                    }
                }

                try
                {
                    using (var response = await HttpClient.SendAsync(message).ConfigureAwait(false))
                    {
                        var rawResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            var rawRequest = $"{message.Method} {message.RequestUri} {body}";
                            return new OperationResult<TResponse>(new RequestException(rawRequest, rawResponse, response.StatusCode));
                        }

                        return new OperationResult<TResponse>(JsonConvert.DeserializeObject<TResponse>(rawResponse));
                    }
                }
                catch (HttpRequestException ex)
                {
                    return new OperationResult<TResponse>(ex);
                }
            }
        }
    }
}
