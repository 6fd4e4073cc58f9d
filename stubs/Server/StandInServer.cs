// Stand-in for the three servers the app talks to: the media content server
// (<appid>.r.media-assets.example), the vendor's dealer service (dms.vendor.example) and its log
// service (l.vendor.example). Requests reach it with their original Host header, which picks the service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace StandIn
{
    /// <summary>
    /// Runs a loopback Kestrel host that answers for three services, chosen by the request's
    /// lowercased Host header. A host ending in the media suffix goes to ContentService with the
    /// part of the host before the suffix. The dealer host goes to DealerService with the path
    /// stripped of leading slashes and the query fields merged with the form fields. The log host
    /// records its fields only on the log/operation path, and any other request gets a 404. The
    /// bookings, enquiries and calls lists are shared with DealerService, and each public list
    /// property returns a copy of them.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private const string MediaHostSuffix = ".r.media-assets.example";
        private const string DealerHost = "dms.vendor.example";
        private const string LogHost = "l.vendor.example";
        private const string LogPath = "log/operation";

        private readonly RecordList logs = new RecordList();
        private readonly RecordList bookings = new RecordList();
        private readonly RecordList enquiries = new RecordList();
        private readonly RecordList calls = new RecordList();
        private readonly ContentService content;
        private readonly DealerService dealers;
        private WebApplication app;

        private StandInServer()
        {
            string baseDir = AppContext.BaseDirectory;
            content = new ContentService(Path.Combine(baseDir, "content"));
            dealers = new DealerService(Path.Combine(baseDir, "data", "dealers.json"), bookings, enquiries, calls);
        }

        public string Url { get; private set; }

        /// <summary>Prints one line per request; the program sets it, tests leave it off.</summary>
        public bool Verbose { get; set; }

        public List<Dictionary<string, string>> Logs { get { return logs.Snapshot(); } }

        public List<Dictionary<string, string>> Bookings { get { return bookings.Snapshot(); } }

        public List<Dictionary<string, string>> Enquiries { get { return enquiries.Snapshot(); } }

        public List<Dictionary<string, string>> Calls { get { return calls.Snapshot(); } }

        /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port) and returns once it listens.</summary>
        public static StandInServer Start(int port)
        {
            StandInServer server = new StandInServer();
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
            builder.WebHost.UseKestrel(options => options.Listen(IPAddress.Loopback, port));
            server.app = builder.Build();
            server.app.Run(server.HandleAsync);
            server.app.StartAsync().GetAwaiter().GetResult();
            string address = server.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            server.Url = "http://127.0.0.1:" + new Uri(address).Port;
            return server;
        }

        public void Dispose()
        {
            if (app != null)
            {
                app.StopAsync().GetAwaiter().GetResult();
                app.DisposeAsync().AsTask().GetAwaiter().GetResult();
                app = null;
            }
        }

        private async Task HandleAsync(HttpContext context)
        {
            HttpRequest request = context.Request;
            string host = request.Host.Host.ToLowerInvariant();
            string path = request.Path.Value ?? "/";
            Reply reply;
            if (host.EndsWith(MediaHostSuffix, StringComparison.Ordinal))
            {
                reply = content.Handle(host.Substring(0, host.Length - MediaHostSuffix.Length), path);
            }
            else if (host == DealerHost)
            {
                reply = dealers.Handle(path.TrimStart('/'), await ReadFieldsAsync(request));
            }
            else if (host == LogHost && path.TrimStart('/') == LogPath)
            {
                reply = RecordOperation(await ReadFieldsAsync(request));
            }
            else
            {
                reply = Reply.NotFound();
            }
            if (Verbose)
            {
                Console.WriteLine(request.Method + " " + host + path + request.QueryString + " -> " + reply.Status + " (" + reply.Body.Length + " bytes)");
            }
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType;
            context.Response.ContentLength = reply.Body.Length;
            await context.Response.Body.WriteAsync(reply.Body, 0, reply.Body.Length);
        }

        /// <summary>The log service keeps every call; it is accepted when it names a car and a media.</summary>
        private Reply RecordOperation(Dictionary<string, string> fields)
        {
            int count = logs.Add(fields);
            bool ok = !string.IsNullOrEmpty(Field(fields, "carid")) && !string.IsNullOrEmpty(Field(fields, "appid"));
            return Reply.Json(new Dictionary<string, string> { { "ok", ok ? "1" : "0" }, { "record", count.ToString() } });
        }

        /// <summary>Query fields, then form fields (a form field replaces a query field of the same name).</summary>
        private static async Task<Dictionary<string, string>> ReadFieldsAsync(HttpRequest request)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> pair in request.Query)
            {
                fields[pair.Key] = pair.Value.ToString();
            }
            if (request.HasFormContentType)
            {
                IFormCollection form = await request.ReadFormAsync();
                foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> pair in form)
                {
                    fields[pair.Key] = pair.Value.ToString();
                }
            }
            return fields;
        }

        internal static string Field(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value.Trim() : string.Empty;
        }

        /// <summary>The host keeps running without a console lifetime, so Ctrl+C stays the caller's.</summary>
        private sealed class QuietLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }

            public Task StopAsync(CancellationToken cancellationToken)
            {
                return Task.CompletedTask;
            }
        }
    }

    /// <summary>Records kept by the services; readers get a copy, so requests may arrive meanwhile.</summary>
    internal sealed class RecordList
    {
        private readonly List<Dictionary<string, string>> items = new List<Dictionary<string, string>>();

        public int Add(Dictionary<string, string> record)
        {
            lock (items)
            {
                items.Add(new Dictionary<string, string>(record));
                return items.Count;
            }
        }

        public List<Dictionary<string, string>> Snapshot()
        {
            lock (items)
            {
                return items.Select(item => new Dictionary<string, string>(item)).ToList();
            }
        }
    }

    /// <summary>One answer: status, content type and body.</summary>
    internal sealed class Reply
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public int Status;
        public string ContentType;
        public byte[] Body;

        public static Reply Bytes(byte[] body, string contentType)
        {
            return new Reply { Status = 200, ContentType = contentType, Body = body };
        }

        public static Reply Json(object value)
        {
            return Bytes(JsonSerializer.SerializeToUtf8Bytes(value, JsonOptions), "application/json; charset=utf-8");
        }

        public static Reply NotFound()
        {
            return new Reply { Status = 404, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes("not found") };
        }
    }
}
