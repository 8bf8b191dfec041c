// Stand-in for the studio's banner server (not rebuilt): a loopback HTTP responder, reached through
// the standard http_proxy setting (http_proxy=http://127.0.0.1:PORT). A request for the settings
// path ".../sa/banner" gets one settings line; any other request gets a blank 1x1 PNG image.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class BannerServer
{
    public const string SettingsLine = "Banner_Settings*org.example.city.bus*City Bus*served*2*Wide*http://banners.example/served.png";

    static readonly byte[] blankPng =
    {
        0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00,
        0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4, 0x89, 0x00, 0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00,
        0x02, 0x00, 0x00, 0x05, 0x00, 0x01, 0x7A, 0x5E, 0xAB, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82,
    };

    /// <summary>Starts listening on a free loopback port (or the one given) and returns the port.</summary>
    public static int Start(int port = 0)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Answer(client));
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string request = reader.ReadLine() ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string target = request.Split(' ').Length > 1 ? request.Split(' ')[1] : "";
            bool settings = target.TrimEnd('/').EndsWith("/sa/banner");
            byte[] body = settings ? Encoding.UTF8.GetBytes(SettingsLine) : blankPng;
            string head = "HTTP/1.1 200 OK\r\nContent-Type: " + (settings ? "text/plain" : "image/png") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }
    }
}
