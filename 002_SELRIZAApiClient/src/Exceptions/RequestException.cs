/*
 * Represents a failed HTTP exchange. The raw request and response text are stored in
 * Exception.Data and exposed through properties. The exception message is the JSON "msg" field of
 * the response when one is present, and otherwise the raw response text itself.
 */
namespace SELRIZA.ApiClient.Exceptions
{
    using System;
    using System.Net;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    public sealed class RequestException : Exception
    {
        public HttpStatusCode ResponseStatusCode { get; set; }

        public string RawRequest
        {
            get
            {
                // When nothing was stored, the getter returns an empty string rather than null, so
                // callers can use the value without a null check.
                if (this.Data.Contains("RawRequest"))
                {
                    return (string)this.Data["RawRequest"];
                }

                return string.Empty;
            }

            set
            {
                // Null or empty values are ignored, so a value stored earlier is kept and an unset
                // entry still reads back as an empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    if (this.Data.Contains("RawRequest"))
                    {
                        this.Data["RawRequest"] = value;
                    }
                    else
                    {
                        this.Data.Add("RawRequest", value);
                    }
                }
            }
        }

        public string RawResponse
        {
            get
            {
                if (this.Data.Contains("RawResponse"))
                {
                    return (string)this.Data["RawResponse"];
                }

                return string.Empty;
            }

            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (this.Data.Contains("RawResponse"))
                    {
                        this.Data["RawResponse"] = value;
                    }
                    else
                    {
                        this.Data.Add("RawResponse", value);
                    }
                }
            }
        }

        /// <summary>
        /// The message is worked out from the response before the properties are stored, because
        /// base must be called first.
        /// </summary>
        public RequestException(string rawRequest, string rawResponse, HttpStatusCode responseStatusCode)
        : base(ToMessage(rawResponse))
        {
            this.RawRequest = rawRequest;
            this.RawResponse = rawResponse;
            this.ResponseStatusCode = responseStatusCode;
        }

        static string ToMessage(string rawResponse)
        {
            var raw = rawResponse?.Trim();

            // A cheap text test comes before any parsing. For example, {"msg":"Bad token"} gives
            // "Bad token", while {"code":1} or plain text fall through to the raw response.
            if (!string.IsNullOrEmpty(raw) && raw.StartsWith("{") && raw.Contains("\"msg\""))
            {
                var json = JsonConvert.DeserializeObject<JObject>(rawResponse);
                var msg = json.Value<string>("msg");

                // A "msg" field that is null or blank also falls back to the raw response.
                if (!string.IsNullOrWhiteSpace(msg))
                    return msg;
            }

            return rawResponse;
        }
    }
}
