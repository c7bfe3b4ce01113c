// A promo host on this machine: a loopback listener that the proxy setting sends every request to.
// It serves links.txt, titles.txt and a 4 x 3 PNG icon; titles.txt only after links.txt.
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
    public static readonly byte[] Icon = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAAEElEQVR4nGP4z8AARww4OQD1MQv1NXv7ggAAAABJRU5ErkJggg==");

    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly TaskCompletionSource linksServed = new TaskCompletionSource();
    readonly string links, titles;

    public PromoHost(string links, string titles)
    {
        this.links = links;
        this.titles = titles;
        listener.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Task.Run(Accept);
    }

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
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            byte[] body = Icon;
            if (target.EndsWith("/links.txt")) body = Encoding.UTF8.GetBytes(links);
            if (target.EndsWith("/titles.txt"))
            {
                await linksServed.Task;
                await Task.Delay(300);
                body = Encoding.UTF8.GetBytes(titles);
            }
            var head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head);
            await stream.WriteAsync(body);
            if (target.EndsWith("/links.txt")) linksServed.TrySetResult();
        }
    }

    public void Dispose() => listener.Stop();
}
