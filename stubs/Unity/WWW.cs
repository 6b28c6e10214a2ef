// Stand-in for Unity's WWW and WWWForm: real HTTP, done when the object is made. Every URL keeps its path
// and query and goes to the stand-in server at STANDIN_SERVER (host:port, default 127.0.0.1:8080).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public string text { get; } = "";
        public string error { get; }

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            string server = Environment.GetEnvironmentVariable("STANDIN_SERVER");
            if (string.IsNullOrEmpty(server)) server = "127.0.0.1:8080";
            var target = new Uri(url);
            string local = "http://" + server + target.PathAndQuery;
            try
            {
                // The request blocks the constructor until it finishes or hits the five-second
                // timeout, whereas Unity's WWW returns at once and is polled or yielded on.
                HttpResponseMessage response = form == null
                    ? client.GetAsync(local).GetAwaiter().GetResult()
                    : client.PostAsync(local, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
            }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }
}
