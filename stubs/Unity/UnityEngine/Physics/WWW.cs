// Stand-in for the engine: WWW and WWWForm, real HTTP done at once (blocking) so simulated time never outruns a request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, string value, byte[] data, string file, string mime)> fields = new List<(string, string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => fields.Add((fieldName, value, null, null, null));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => fields.Add((fieldName, null, contents, fileName, mimeType));

        // url-encoded, or multipart once binary data was added
        internal HttpContent Content()
        {
            if (!fields.Any(f => f.data != null))
                return new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.name, f.value)));
            var m = new MultipartFormDataContent();
            foreach (var f in fields)
            {
                if (f.data == null) { m.Add(new StringContent(f.value ?? ""), f.name); continue; }
                var b = new ByteArrayContent(f.data);
                b.Headers.ContentType = new MediaTypeHeaderValue(f.mime ?? "application/octet-stream");
                m.Add(b, f.name, f.file ?? "file.dat");
            }
            return m;
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();

        public WWW(string url) : this(url, null) { }

        /// <summary>
        /// The request finishes inside the constructor, so isDone is true at once, unlike Unity's
        /// WWW, which downloads in the background.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            try
            {
                using var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) req.Content = form.Content();
                using var res = client.Send(req);
                var ms = new MemoryStream();
                res.Content.ReadAsStream().CopyTo(ms);
                bytes = ms.ToArray();
                if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        public byte[] bytes { get; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public string error { get; }
        public bool isDone => true;

        // a texture of the image's size (PNG or JPEG header), as data
        public Texture2D texture
        {
            get
            {
                // Only the size is read from the header, 8 by 8 when none is found, and no pixels
                // are decoded, unlike Unity, which loads the image into the texture.
                int w = 8, h = 8;
                var b = bytes;
                if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P') { w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19]; h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]; }
                else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
                    for (int i = 2; i + 9 < b.Length && b[i] == 0xFF; i += 2 + (b[i + 2] << 8 | b[i + 3]))
                        if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3) { h = b[i + 5] << 8 | b[i + 6]; w = b[i + 7] << 8 | b[i + 8]; break; }
                return new Texture2D(w, h, TextureFormat.RGB24, false);
            }
        }
    }
}
