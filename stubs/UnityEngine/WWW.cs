// Stand-in for Unity's WWW and WWWForm: a real HTTP GET in the background; GAME_SERVER redirects every host.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient Client = new HttpClient();
        volatile bool done;

        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public string text { get; private set; }

        public WWW(string url)
        {
            if (!url.Contains("://")) url = "http://" + url;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (!string.IsNullOrEmpty(server))
            {
                int path = url.IndexOf('/', url.IndexOf("://") + 3);
                url = server.TrimEnd('/') + (path < 0 ? "/" : url.Substring(path));
            }
            Task.Run(() => Get(url));
        }

        async Task Get(string url)
        {
            try
            {
                using (HttpResponseMessage response = await Client.GetAsync(url))
                {
                    string body = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode) text = body;
                    else { error = (int)response.StatusCode + " " + response.ReasonPhrase; text = ""; }
                }
            }
            catch (Exception e) { error = e.Message; text = ""; }
            done = true;
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }

    /// <summary>
    /// An empty class here, unlike Unity's WWWForm, which offers AddField and builds a request
    /// body.
    /// </summary>
    public class WWWForm { }
}
