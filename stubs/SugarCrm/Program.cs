// Stand-in for the SugarCRM server and the licence service (see Schema.cs, Crm.cs, SoapService.cs, RestService.cs,
// LicenseService.cs). A Kestrel server on 127.0.0.1:
//   /service/v4_1/soap.php   SugarCRM's SOAP API v4_1
//   /service/v4_1/rest.php   SugarCRM's REST API v4_1 (set_relationship, set_note_attachment, set_document_revision)
//   /license/soap.php        the licence service (always refuses)
// Usage: SugarCrm [--port N] [--db PATH] [--seed PATH] [--verbose]
//   --port  0 picks a free port; the line "listening on http://127.0.0.1:PORT/" says which, once the server is ready.
//   --db    the SQLite file (default ":memory:"); a database that does not exist yet is created and seeded.
//   --seed  the seed file (default: seed.json beside the program).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace SugarCrmStandIn
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            int port = 8080;
            string db = ":memory:";
            string seed = null;
            bool verbose = false;
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(Next(), System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "--db":
                        db = Next();
                        break;
                    case "--seed":
                        seed = Next();
                        break;
                    case "--verbose":
                        verbose = true;
                        break;
                    default:
                        Console.Error.WriteLine("usage: SugarCrm [--port N] [--db PATH] [--seed PATH] [--verbose]");
                        return 2;
                }
            }

            using (var store = new Store(db))
            {
                var crm = new Crm(store);
                if (store.IsNew)
                {
                    seed = seed ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
                    if (File.Exists(seed))
                    {
                        Seed.Load(crm, seed);
                    }
                    else
                    {
                        Console.Error.WriteLine("warning: no seed file " + seed + "; the database has no users");
                    }
                }

                var soap = new SoapService(crm);
                var rest = new RestService(crm);
                var license = new LicenseService();

                var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = new string[0] });
                builder.Logging.ClearProviders();
                builder.WebHost.ConfigureKestrel(options =>
                {
                    options.Listen(IPAddress.Loopback, port);
                    options.Limits.MaxRequestBodySize = 256L * 1024 * 1024;
                });
                var app = builder.Build();

                app.MapPost("/service/v4_1/soap.php", async context =>
                {
                    var body = await ReadBody(context.Request);
                    var (status, response) = soap.Handle(body);
                    Log(verbose, context, status);
                    await Write(context.Response, status, "text/xml; charset=utf-8", response);
                });
                app.MapPost("/service/v4_1/rest.php", async context =>
                {
                    var body = await ReadBody(context.Request);
                    var (status, json) = rest.Handle(context.Request.QueryString.Value ?? string.Empty, body);
                    Log(verbose, context, status);
                    await Write(context.Response, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(json));
                });
                app.MapPost("/license/soap.php", async context =>
                {
                    var body = await ReadBody(context.Request);
                    var (status, response) = license.Handle(body);
                    Log(verbose, context, status);
                    await Write(context.Response, status, "text/xml; charset=utf-8", response);
                });

                await app.StartAsync();
                var address = app.Urls.First();
                var bound = new Uri(address).Port;
                Console.WriteLine("listening on http://127.0.0.1:" + bound + "/");
                Console.Out.Flush();
                await app.WaitForShutdownAsync();
            }
            return 0;
        }

        private static async Task<byte[]> ReadBody(HttpRequest request)
        {
            using (var buffer = new MemoryStream())
            {
                await request.Body.CopyToAsync(buffer);
                return buffer.ToArray();
            }
        }

        private static async Task Write(HttpResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength = body.Length;
            await response.Body.WriteAsync(body, 0, body.Length);
        }

        private static void Log(bool verbose, HttpContext context, int status)
        {
            if (verbose)
            {
                Console.WriteLine($"{DateTime.UtcNow:HH:mm:ss} {context.Request.Method} {context.Request.Path}{context.Request.QueryString} -> {status}");
            }
        }
    }
}
