// A promo host on this machine: a loopback listener that the proxy setting sends every request to.
// It serves links.txt, 300 ms late, titles.txt and a 4 x 3 PNG icon; a null one is not found.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class PromoHost : IDisposable
{
    /// <summary>
    /// These bytes are the body for every path except the two text files.
    /// </summary>
    public static readonly byte[] Icon = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAAEElEQVR4nGP4z8AARww4OQD1MQv1NXv7ggAAAABJRU5ErkJggg==");

    /// <summary>
    /// Port 0 lets the system pick a free loopback port.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly string links, titles;
    readonly byte[] icon;

    public PromoHost(string links, string titles, bool icon = true)
    {
        this.links = links;
        this.titles = titles;
        this.icon = icon ? Icon : null;
        listener.Start();
        // Replaces the unused proxy that GameTest set, so every HttpClient request, whatever its
        // host, reaches this listener.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Task.Run(Accept);
    }

    /// <summary>
    /// Each connection is served without being awaited, so the 300 ms delay on links.txt does not
    /// hold up other requests. Stopping the listener ends the loop through one of the caught
    /// exceptions.
    /// </summary>
    async Task Accept()
    {
        try
        {
            while (true) _ = Serve(await listener.AcceptTcpClientAsync());
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    async Task Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var target = (await reader.ReadLineAsync()).Split(' ')[1];
            // Header lines are read up to the blank line and ignored.
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            byte[] body = icon;
            if (target.EndsWith("/links.txt"))
            {
                await Task.Delay(300);
                body = links == null ? null : Encoding.UTF8.GetBytes(links);
            }
            if (target.EndsWith("/titles.txt")) body = titles == null ? null : Encoding.UTF8.GetBytes(titles);
            var status = body == null ? "404 Not Found" : "200 OK";
            // Null content becomes a 404 with a short text body.
            body ??= Encoding.ASCII.GetBytes("Not Found");
            var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head);
            await stream.WriteAsync(body);
        }
    }

    public void Dispose() => listener.Stop();
}
