/*
 * A loopback HTTP server for tests. The constructor binds an HttpListener to a free port and
 * starts Serve in the background, which handles one request at a time until the listener closes.
 * Tests fill Files with a path and its body before making requests and inspect Requests
 * afterwards. Each addition to Requests is made under a lock on that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Evsator.Tests
{
    /// <summary>
    /// A small HTTP server on loopback: answers from its files (500 under /error, 404 for the rest) and records
    /// what each request sent.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        private readonly HttpListener _listener;
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly List<(string Path, WebHeaderCollection Headers, string Body)> Requests = new List<(string, WebHeaderCollection, string)>();

        public TestServer()
        {
            // A probed port can be taken again before the listener binds it (as another connection's
            // own port); then a new one is probed.
            for (var attempt = 1; ; attempt++)
            {
                // Port 0 lets the OS pick a free port. The probe is stopped at once so
                // HttpListener can take it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://127.0.0.1:{port}/";
                _listener = new HttpListener();
                _listener.Prefixes.Add(Url);
                try
                {
                    _listener.Start();
                    break;
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    _listener.Close();
                }
            }
            // Not awaited: Serve runs for the server's whole life.
            Task.Run(Serve);
        }

        public string Url { get; }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes the pending wait fail, and any exception here ends
                // the loop.
                try { context = await _listener.GetContextAsync(); } catch (Exception) { return; }
                var path = context.Request.Url.AbsolutePath;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    // The body is read in full before answering, so it is recorded even for 404
                    // and 500 answers.
                    var body = reader.ReadToEnd();
                    lock (Requests) Requests.Add((path, (WebHeaderCollection)context.Request.Headers, body));
                }
                // Files is checked first, so a path under /error that has a file is served
                // normally.
                if (Files.TryGetValue(path, out var content))
                {
                    context.Response.ContentLength64 = content.Length;
                    context.Response.OutputStream.Write(content, 0, content.Length);
                }
                else
                {
                    // Any unmatched path that starts with "/error", such as "/errors/x", gets 500;
                    // every other unmatched path gets 404, and both have an empty body.
                    context.Response.StatusCode = path.StartsWith("/error") ? 500 : 404;
                }
                // Close finishes the response and sends it to the client.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
