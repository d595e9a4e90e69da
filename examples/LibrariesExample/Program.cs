using System;
using System.Threading.Tasks;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Models.Requests;
using SELRIZA.Core;
using SELRIZA.DnsService;
using SELRIZA.DnsService.DNSProtocol;
using SELRIZA.Logger;

namespace SELRIZA.Examples
{
    /// <summary>
    /// Uses the libraries as the app does, against the API stand-in whose address is the first
    /// argument.
    /// </summary>
    class Program
    {
        static async Task Main(string[] args)
        {
            Client.BaseAddress = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";

            // The user's settings, saved and loaded through isolated storage
            UserConfig.Current.AuthToken = "example-auth-token";
            UserConfig.Current.DeviceToken = "example-device-token";
            StorageHelper.Save(UserConfig.Current);
            var user = StorageHelper.Load<UserConfig>();
            Console.WriteLine($"Loaded settings: device token {user.DeviceToken}");

            // The plans list
            var result = await new Client().ApiPlansListVersion2Async(new ApiPlansListVersion2Request
            {
                Authorization = user.AuthToken,
                Body = new ApiPlansListVersion2Request.InnerBody { DeviceToken = user.DeviceToken }
            });
            if (result.IsSuccess)
            {
                foreach (var plan in result.Result.Data)
                {
                    Console.WriteLine($"Plan {plan.Name}: {plan.Price} ({plan.PriceMonthly} a month)");
                }
            }
            else
            {
                Console.WriteLine($"Plans failed: {result.Exception.Message}");
            }

            // A log line, written in the background and read back
            PreferencesSettings.Current.IsLoggingEnabled = true;
            LoggerFacade.Log("Example run");
            await Task.Delay(1000);
            Console.WriteLine($"Log: {await LoggerFacade.ReadLogsAsync()}");

            // A DNS question
            var encoded = new Question("vpnservice.example", RecordType.A).Encode();
            var decoded = new Question(encoded);
            Console.WriteLine($"DNS question: {BitConverter.ToString(encoded)} -> {decoded.Name} {decoded.Type}");
        }
    }
}
