// Stand-in for the Unity engine's WWW and WWWForm (UnityEngine): real HTTP requests made with
// .NET's HttpClient (through HttpClient.DefaultProxy, which the host sets). The request ends before
// the constructor returns; a coroutine that yields it goes on at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        readonly string url;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url == null) return;
            try
            {
                if (url.StartsWith("file://"))
                {
                    bytes = File.ReadAllBytes("/" + url.Substring(7).TrimStart('/'));
                    return;
                }
                using var client = new HttpClient();
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = form?.Content() };
                var response = client.Send(request);
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        public string error { get; }
        public byte[] bytes { get; }
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        string FileName => Path.GetFileNameWithoutExtension(url);

        // Width and height come from the PNG header.
        public Texture2D texture => new Texture2D
        {
            name = FileName,
            width = bytes?.Length >= 24 ? BigEndian(16) : 0,
            height = bytes?.Length >= 24 ? BigEndian(20) : 0,
        };

        int BigEndian(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];

        // The length is the granule position (samples) of the last Ogg page over the Vorbis sample rate.
        public AudioClip audioClip
        {
            get
            {
                float length = 0;
                if (bytes?.Length > 58 && Encoding.ASCII.GetString(bytes, 0, 4) == "OggS")
                {
                    int rate = BitConverter.ToInt32(bytes, 27 + bytes[26] + 12);
                    int last = Enumerable.Range(0, bytes.Length - 14).Last(i => bytes[i] == 'O' && bytes[i + 1] == 'g' && bytes[i + 2] == 'g' && bytes[i + 3] == 'S');
                    length = BitConverter.ToInt64(bytes, last + 6) / (float)rate;
                }
                return new AudioClip(FileName, length);
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<(string field, byte[] data, string file, string type)> files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => files.Add((fieldName, contents, fileName, mimeType));

        // A url-encoded form, or multipart when binary data is added.
        internal HttpContent Content()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            var multipart = new MultipartFormDataContent();
            foreach (var f in fields) multipart.Add(new StringContent(f.Value), f.Key);
            foreach (var f in files)
            {
                var part = new ByteArrayContent(f.data ?? new byte[0]);
                part.Headers.ContentType = new MediaTypeHeaderValue(f.type);
                multipart.Add(part, f.field, Path.GetFileName(f.file));
            }
            return multipart;
        }
    }
}
