// Every test starts from a clean engine state; the engine's state is static, so tests run one at a time.
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Screen.orientation = ScreenOrientation.Portrait;
        Application.openedURL = null;
        Application.quitRequested = false;
        Input.held.Clear();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + UnusedPort());
    }

    // The key goes down and comes up within one frame.
    protected static void Tap(KeyCode key)
    {
        Input.held.Add(key);
        Input.released.Add(key);
        Engine.Frame(Player.FrameSeconds);
    }

    // A loopback port that nothing listens on: the promo host is unreachable unless a test serves it.
    protected static int UnusedPort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
