// Stand-in for UnityEngine.WWW: http(s) through HttpClient, file:// from disk; yields until done.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task<byte[]> task;
        string failure;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            task = Fetch(postData);
        }

        async Task<byte[]> Fetch(byte[] postData)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                    return await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                var content = postData == null ? null : new ByteArrayContent(postData);
                if (content != null)
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                using (var answer = content == null ? await http.GetAsync(uri, cancel.Token) : await http.PostAsync(uri, content, cancel.Token))
                {
                    if (!answer.IsSuccessStatusCode)
                        failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                    return await answer.Content.ReadAsByteArrayAsync(cancel.Token);
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
                return new byte[0];
            }
        }

        public string url { get; }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? task.Result : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }

        public Texture2D texture
        {
            // Any non-empty body gives a blank Texture2D, and the bytes are never decoded. Unity's
            // WWW builds the texture from the image data.
            get { return bytes.Length > 0 ? new Texture2D() : null; }
        }

        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
                if (b == ' ')
                    sb.Append('+');
                else if (b < 32 || b > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)b) >= 0)
                    sb.Append('%').Append(b.ToString("x2"));
                else
                    sb.Append((char)b);
            return sb.ToString();
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}
