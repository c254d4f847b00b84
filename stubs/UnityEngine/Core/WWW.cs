// Stand-in for Unity's WWW: reads file paths and file:// URLs from disk (there is no network here); PNG width and
// height for LoadImageIntoTexture.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : YieldInstruction
    {
        readonly byte[] data;

        public string url { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            string path = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                path = Uri.UnescapeDataString(url.Substring(7));
            else if (url.Contains("://"))
            {
                error = "Cannot connect to destination host";
                return;
            }
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone
        {
            // The file is read whole in the constructor, so this is true at once, unlike Unity,
            // where a download finishes later.
            get { return true; }
        }

        public byte[] bytes
        {
            get { return data ?? new byte[0]; }
        }

        public string text
        {
            get
            {
                if (data == null)
                    return "";
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // A PNG gives its own size; anything else gives Unity's 8x8 "missing" image.
        public void LoadImageIntoTexture(Texture2D tex)
        {
            byte[] b = bytes;
            bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
            // Only width and height are taken, and no pixels are copied, whereas Unity fills the
            // texture with the decoded image.
            if (png)
                tex.Resize(BigEndian(b, 16), BigEndian(b, 20));
            else
                tex.Resize(8, 8);
        }

        static int BigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }
    }
}
