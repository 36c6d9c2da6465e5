/*
 * Stand-in for the Unity engine's WWW and WWWForm: real HTTP (GET, or POST of the form's
 * url-encoded fields with the given headers) done in the background. error is null on success,
 * the status or the failure otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task request;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) message.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (DictionaryEntry h in headers)
                    if (!message.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value) && message.Content != null)
                        message.Content.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
            request = Send(message);
        }

        async Task Send(HttpRequestMessage message)
        {
            try
            {
                HttpResponseMessage response = await client.SendAsync(message);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public bool isDone { get { return request.IsCompleted; } }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadPng(bytes); }

        // Lets go of the downloaded data.
        public void Dispose() { bytes = null; }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public Hashtable headers { get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; } }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }
}
