// Stand-in for a Sentry server on 127.0.0.1: prints and keeps each envelope the SDK posts.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;

namespace Stubs
{
    /// <summary>Заглушка сервера Sentry.</summary>
    public sealed class SentryServer
    {
        private readonly HttpListener listener = new();

        public SentryServer(int port)
        {
            Dsn = $"http://key@127.0.0.1:{port}/1";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(Serve);
        }

        public string Dsn { get; }
        public ConcurrentQueue<string> Envelopes { get; } = new();

        private async Task Serve()
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                Stream body = context.Request.InputStream;
                body = context.Request.Headers["Content-Encoding"] == "gzip" ? new GZipStream(body, CompressionMode.Decompress) : body;
                string envelope = new StreamReader(body).ReadToEnd();
                Console.WriteLine(envelope);
                Envelopes.Enqueue(envelope);
                // Every request gets an empty 200 reply with no DSN key check, unlike a Sentry
                // server.
                context.Response.Close();
            }
        }
    }
}
