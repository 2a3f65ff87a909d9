// Stand-in for the Unity engine (UnityEngine.WWW): file:// URLs and local paths are read for real, at once
// (isDone is true when the constructor returns); any other URL fails with an error text (there is no network).
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        private readonly byte[] data = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            string path = url;
            if (url.StartsWith("file:", System.StringComparison.OrdinalIgnoreCase))
            {
                path = url.Substring(5).TrimStart('/');
                if (path.Length < 2 || path[1] != ':') path = "/" + path;
            }
            else if (url.Contains("://"))
            {
                error = "Cannot connect to destination host (no network here): " + url;
                return;
            }
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException || e is System.ArgumentException)
            {
                error = "Couldn't open file " + path + ": " + e.Message;
            }
        }

        public string url { get; }
        public string error { get; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public override bool keepWaiting { get { return false; } }
        public byte[] bytes { get { return data; } }

        public string text
        {
            get
            {
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        /// <summary>A blank texture named after the file (images are not decoded); null when the load failed.</summary>
        public Texture2D texture
        {
            get
            {
                if (error != null) return null;
                var t = new Texture2D(4, 4) { name = Path.GetFileNameWithoutExtension(url) };
                t.LoadImage(data);
                return t;
            }
        }

        /// <summary>A silent clip named after the file; null when the load failed.</summary>
        public AudioClip GetAudioClip() { return error != null ? null : new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }

        /// <summary>Nothing to release: the file was read whole into memory.</summary>
        public void Dispose() { }
    }
}
