// Stand-in for Unity's UnityEngine.WWW (engine: not rebuilt): reads file:// URLs and local paths at once; there is no
// network, so other URLs end with an error. The texture is a blank image of the PNG's size (8x8 for other data).
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && !uri.IsFile) error = "Cannot resolve destination host";
                else bytes = File.ReadAllBytes(uri != null ? uri.LocalPath : url);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                error = e.Message;
            }
        }

        public string url { get; }
        public string error { get; }
        public byte[] bytes { get; }
        public bool isDone => true;
        public override bool keepWaiting => false;

        public Texture2D texture
        {
            get
            {
                var png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
            }
        }

        int BigEndian(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
    }
}
