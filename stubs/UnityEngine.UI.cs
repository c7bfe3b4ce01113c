// Stand-in for the engine's UI, scene and web parts (UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.WWW). WWW does a real HTTP GET through .NET's HttpClient, so the proxy setting
// (HttpClient.DefaultProxy or http_proxy) decides where a request goes.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Toggle : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name => Engine.SceneName(buildIndex);
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        public static void LoadScene(int index) => Application.LoadLevel(index);
        public static void LoadScene(string name) => Application.LoadLevel(name);
    }
}

namespace UnityEngine
{
    public class WWW
    {
        readonly Task fetch;
        byte[] bytes = new byte[0];

        public WWW(string url) { fetch = Get(url); }

        async Task Get(string url)
        {
            try
            {
                using var client = new HttpClient();
                using var response = await client.GetAsync(url);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        public bool isDone => fetch.IsCompleted;
        public string error { get; private set; }
        public string text => Encoding.UTF8.GetString(bytes);
        public int bytesDownloaded => bytes.Length;
        /// <summary>
        /// Only a PNG's size is read, and the texture holds no pixels. Other formats give whatever
        /// bytes stand at those offsets, whereas Unity decodes PNG and JPG data into the texture.
        /// </summary>
        public Texture2D texture => Texture2D.FromPng(bytes);
    }
}
