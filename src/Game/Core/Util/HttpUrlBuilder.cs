using System;

namespace Game.Core.Util
{
    /// <summary>
    /// Appends query parameters in call order. The first parameter gets "?" and later ones "&amp;",
    /// even if the base url already has a query string.
    /// </summary>
    public sealed class HttpUrlBuilder
    {
        private string _url;
        private int _numParams;
        
        public HttpUrlBuilder(string url)
        {
            _url = url;
            _numParams = 0;
        }
        
        public string Url
        {
            // The whole url is escaped on read, so values added with AddEscapedParam get escaped a
            // second time.
            get { return Uri.EscapeUriString(_url); }
        }
        
        public void AddParam(string k, object v)
        {
            Add(k, v, false);
        }

        public void AddEscapedParam(string k, object v)
        {
            Add(k, v, true);
        }
        
        private void Add(string k, object v, bool escape)
        {
            string separator = _numParams == 0 ? "?" : "&";
            // A null v throws from ToString.
            _url = string.Format("{0}{1}{2}={3}", _url, separator, k, escape ? UnityEngine.WWW.EscapeURL(v.ToString()) : v.ToString());
            _numParams++;
        }
    }
}
