/*
 * Stand-in for UnityEngine.Networking's texture download: no image server is reached. A request
 * completes on the next frame with a blank placeholder texture, or fails while the network is off.
 */
namespace UnityEngine.Networking
{
    public class DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; internal set; }
    }

    public class UnityWebRequest
    {
        readonly string _url;

        UnityWebRequest(string url) { _url = url; }

        public bool isError { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest GetTexture(string url) { return new UnityWebRequest(url); }

        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            Engine.Post(() =>
            {
                isError = Application.internetReachability == NetworkReachability.NotReachable;
                downloadHandler = new DownloadHandlerTexture { texture = new Texture2D(1, 1) { name = _url } };
                op.progress = 1f;
            });
            return op;
        }
    }
}
