using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SELRIZA.Utils;

namespace SELRIZA.Tests
{
    /// <summary>
    /// Plays the API on loopback: answers one request with a fixed status and JSON, and keeps
    /// what the request carried. A held server answers only after Release.
    /// </summary>
    public sealed class TestApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ManualResetEventSlim released;

        public TestApiServer(int status, string json, bool held = false)
        {
            released = new ManualResetEventSlim(!held);
            Address = FreeAddress();
            listener.Prefixes.Add(Address);
            listener.Start();
            Task.Run(() =>
            {
                var context = listener.GetContext();
                Path = context.Request.Url.AbsolutePath;
                Authorization = context.Request.Headers["Authorization"];
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    Body = reader.ReadToEnd();
                }
                released.Wait();
                var bytes = Encoding.UTF8.GetBytes(json);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            });
        }

        public string Address { get; }
        public string Path { get; private set; }
        public string Authorization { get; private set; }
        public string Body { get; private set; }

        public void Release()
        {
            released.Set();
        }

        /// <summary>
        /// A loopback address that nothing listens on.
        /// </summary>
        public static string FreeAddress()
        {
            return $"http://127.0.0.1:{HttpListenerHelper.GetRandomUnusedPort()}/";
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
