using System;

namespace Game.Core.Util
{
    public sealed class HttpUrlBuilder
    {
        private string _url;
        private int _numParams;
        
        public HttpUrlBuilder(string url)
        {
            _url = Uri.EscapeUriString(url);
            _numParams = 0;
        }
        
        public string Url
        {
            // Each part is escaped once when it is added, so the url is returned as stored.
            get { return _url; }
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
            // The parameter count only picks the separator. For example, base x plus a=1 and then
            // b=2 gives x?a=1&b=2.
            string separator = _numParams == 0 ? "?" : "&";
            _url = string.Format("{0}{1}{2}={3}", _url, separator, Uri.EscapeUriString(k), escape ? UnityEngine.WWW.EscapeURL(v.ToString()) : Uri.EscapeUriString(v.ToString()));
            _numParams++;
        }
    }
}
