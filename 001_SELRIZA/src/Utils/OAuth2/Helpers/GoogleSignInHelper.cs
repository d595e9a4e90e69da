/*
 * Google helper variant that sends the social store request through the client's social login
 * call, with a fresh non-cancelling token, and resumes on the captured context.
 */
using System.Threading;
using System.Threading.Tasks;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Models.Requests;
using SELRIZA.ApiClient.Models.Responses;

namespace SELRIZA.Utils.OAuth2.Helpers
{
    public class GoogleSignInHelper : GoogleHelper
    {
        public GoogleSignInHelper(Client client, ILoginTracker tracker) : base(client, tracker)
        {
        }
        protected override async Task<OperationResult<ApiSocialStoreResponse>> ApiMethodAsync(ApiSocialStoreRequest args)
        {
            return await _apiClient.ApiSocialLoginAsync(args, new CancellationToken()).ConfigureAwait(true);
        }
    }
}
