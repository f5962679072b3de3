// Stand-in for Unity's UnityWebRequest (not Unity's code): the GET goes to .NET's HttpClient. The
// scheme and host of every request are replaced by UNITY_WEB_REQUEST_HOST (http://127.0.0.1:8080 when
// unset), so a run reaches this machine and never the host that a script names.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private string url;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isHttpError { get; private set; }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        // Nothing native is held here.
        public void Dispose()
        {
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { task = Send() };
        }

        private async Task Send()
        {
            var host = Environment.GetEnvironmentVariable("UNITY_WEB_REQUEST_HOST") ?? "http://127.0.0.1:8080";
            try
            {
                using var response = await client.GetAsync(new Uri(new Uri(host), new Uri(url).PathAndQuery));
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }
}
