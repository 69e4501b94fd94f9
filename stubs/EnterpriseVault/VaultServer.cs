// Stand-in for the Enterprise Vault server (not to be had here): answers download.asp over HTTP on a
// loopback prefix with the items of a store folder laid out as <store>/<ArchiveId>/<SavesetId>.msg.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace EnterpriseVault
{
    public class VaultServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _store;
        private readonly string _authorization;

        /// <summary>
        /// Starts listening on prefix; given a login, every request must carry it by Basic authentication.
        /// </summary>
        public VaultServer(string store, string prefix, string login = null, string password = null)
        {
            _store = store;
            if (login != null)
            {
                _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
            }
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static int Main(string[] args)
        {
            if (args.Length != 2 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: EnterpriseVault.exe <store folder> <prefix, e.g. http://127.0.0.1:8088/> [login password]");
                return 2;
            }
            using (new VaultServer(args[0], args[1], args.Length == 4 ? args[2] : null, args.Length == 4 ? args[3] : null))
            {
                Console.WriteLine("Serving " + args[0] + " at " + args[1]);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context.Request, context.Response);
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string file = Path.Combine(_store, request.QueryString["VaultId"] ?? "", (request.QueryString["SavesetId"] ?? "") + ".msg");
            if (_authorization != null && request.Headers["Authorization"] != _authorization)
            {
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"EnterpriseVault\"");
            }
            else if (!request.Url.AbsolutePath.EndsWith("/download.asp") || !File.Exists(file))
            {
                response.StatusCode = 404;
            }
            else
            {
                byte[] data = File.ReadAllBytes(file);
                response.ContentLength64 = data.Length;
                response.OutputStream.Write(data, 0, data.Length);
            }
            Console.WriteLine(request.HttpMethod + " " + request.Url + " " + response.StatusCode);
            response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
