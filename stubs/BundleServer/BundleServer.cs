// Stand-in for the game's download server: serves the files under its folder (v2/ResourcesBundles/<name>.assetbundle)
// by plain HTTP GET on 127.0.0.1, with Content-Length, to the game that reaches it as its HTTP proxy. A request names
// the game's host in its URL (GET http://host/v2/... as a proxy receives it) or only the path; the host is ignored.
// dotnet run --project stubs/BundleServer [-- --port N]; it prints the port it listens on.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace BundleServer
{
    public class Server
    {
        readonly TcpListener listener;
        readonly string root;

        public Server(string root, int port)
        {
            this.root = root;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>The folder beside this program's project that holds v2/.</summary>
        public static string FindRoot()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var candidate = Path.Combine(dir.FullName, "stubs", "BundleServer");
                if (Directory.Exists(Path.Combine(candidate, "v2"))) return candidate;
            }
            throw new DirectoryNotFoundException("no stubs/BundleServer/v2 above " + AppContext.BaseDirectory);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Serve(client));
                }
            });
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                var request = reader.ReadLine();
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                var parts = request == null ? new string[0] : request.Split(' ');
                byte[] body = null;
                if (parts.Length == 3 && parts[0] == "GET")
                {
                    var target = parts[1];
                    var path = Uri.UnescapeDataString(target.StartsWith("/") ? target : new Uri(target).AbsolutePath);
                    var file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
                    if (file.StartsWith(root, StringComparison.Ordinal) && File.Exists(file)) body = File.ReadAllBytes(file);
                }
                var head = body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n"
                                        : "HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\n";
                var headBytes = Encoding.ASCII.GetBytes(head + "Connection: close\r\n\r\n");
                stream.Write(headBytes, 0, headBytes.Length);
                if (body != null) stream.Write(body, 0, body.Length);
            }
        }

        public static int Main(string[] args)
        {
            int port = 8642;
            for (int i = 0; i + 1 < args.Length; i += 2)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            var server = new Server(FindRoot(), port);
            server.Start();
            Console.WriteLine("serving bundles on 127.0.0.1:" + server.Port);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
