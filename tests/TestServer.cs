/*
 * The constructor picks a free port, registers it as the listener prefix, starts the listener and
 * runs a background loop that handles one request at a time. For each request the loop reads the
 * body, records the method, path with query, Authorization header and body, then sends the
 * handler's status and text as UTF-8 JSON. Dispose closes the listener, which ends the loop.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace MicroLecturer.Tests
{
    /// <summary>
    /// 127.0.0.1 上的 HttpListener，按请求交给处理函数应答；记录收到的请求
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<HttpListenerRequest, string, (int status, string body)> _handler;
        /// <summary>
        /// Requests are added under a lock on this list.
        /// </summary>
        public List<(string Method, string Url, string Authorization, string Body)> Requests { get; } = new();
        public string Address { get; }

        public TestServer(Func<HttpListenerRequest, string, (int status, string body)> handler)
        {
            _handler = handler;
            // The address ends with '/', as HttpListener requires of a prefix, so tests append
            // paths without a leading slash.
            Address = $"http://127.0.0.1:{FreePort()}/";
            _listener.Prefixes.Add(Address);
            _listener.Start();
            Task.Run(Loop);
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port. The port is released before the method
            // returns, so another process could take it before it is used.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        private async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch { return; }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                // The request is recorded before the handler runs, so it appears in the list even
                // while the handler's reply is delayed.
                lock (Requests) Requests.Add((context.Request.HttpMethod, context.Request.Url.PathAndQuery, context.Request.Headers["Authorization"], body));
                var (status, text) = _handler(context.Request, body);
                // A null reply text is sent as an empty body.
                var data = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
