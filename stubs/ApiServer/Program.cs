// Stand-in for the SELRIZA API server, which is not in this repo. It listens on loopback and
// serves what Client calls: the plans list, read from plans.json beside it. A request without an
// Authorization header gets 401 with a JSON "msg".
using System;
using System.IO;
using System.Net;
using System.Text;

namespace SELRIZA.Stubs.ApiServer
{
    class Program
    {
        static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            var plans = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plans.json"));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine($"API stand-in listening on {prefix}");

            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                Console.WriteLine($"{request.HttpMethod} {request.Url.AbsolutePath}");
                if (request.Url.AbsolutePath != "/api/v2/plans/list")
                {
                    Answer(context, 404, "{\"msg\":\"Not found\"}");
                }
                else if (string.IsNullOrEmpty(request.Headers["Authorization"]))
                {
                    Answer(context, 401, "{\"msg\":\"Unauthorized\"}");
                }
                else
                {
                    Answer(context, 200, plans);
                }
            }
        }

        private static void Answer(HttpListenerContext context, int status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
