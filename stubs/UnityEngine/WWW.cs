// Stand-in for Unity's WWW and WWWForm: there is no network, so every request finishes at once with the error "no network".
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        public WWW(string url) { this.url = url; }
        public WWW(string url, WWWForm form) { this.url = url; }
        public WWW(string url, byte[] postData) { this.url = url; }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { this.url = url; }
        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return "no network"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Texture2D texture { get { return new Texture2D(); } }
        public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
        public override bool keepWaiting { get { return false; } }
        public static string EscapeURL(string s) { return System.Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return System.Uri.UnescapeDataString(s ?? ""); }
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly Dictionary<string, string> m_Fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { m_Fields[fieldName] = value; }
        public void AddField(string fieldName, int i) { m_Fields[fieldName] = i.ToString(); }
        /// <summary>
        /// The contents are dropped, so data below holds only the text fields URL-encoded, whereas
        /// Unity sends binary data as a multipart form.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents) { }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string>(); } }
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var kv in m_Fields) { if (sb.Length > 0) sb.Append('&'); sb.Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(kv.Value)); }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
