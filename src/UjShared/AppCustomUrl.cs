/*
 * Reads the URL the app was launched with and splits its query string into a key-value map.
 * initialize must run first: it fetches the URL from FacebookCombo and calls _parseUrl. _parseUrl
 * takes the first scheme in the subclass list that prefixes the URL, stores it, and parses the
 * part after ?. GetParamByID then looks keys up in that map and returns an empty string when a key
 * is absent.
 */
using System;
using System.Collections.Generic;
using TitanUtil;
using UnityEngine;

namespace UjShared
{
	public abstract class AppCustomUrl
	{   
        private string _launchURL = string.Empty;
        public string launchURL
        {
            get { return _launchURL; }
        }
        
        private string _launchScheme = string.Empty;
        public string launchScheme
        {
            get { return _launchScheme; }
        }
        
        public bool isLaunchedByURL
		{
			get { return (_launchURL != null); }
		}
        
        private Dictionary<string, string> _queryParamMap = null;
	
		public Dictionary<string, string> appQueryParamMap
		{
			get{return _queryParamMap;}	
		}
		
		public AppCustomUrl()
		{
            _queryParamMap = new Dictionary<string, string>();
        }
		
		protected abstract List<string> GetAppSchemeList();

		private void _parseUrl()
		{
			// An empty URL leaves the map empty and launchScheme as string.Empty.
			if (_launchURL.Length <= 0)
			{
				return;
			}
			
			Debug.Log(string.Format("AppCustomUrl::_parseUri: {0}", _launchURL));
			
			List<string> schemeList = GetAppSchemeList();
			foreach(string s in schemeList)
			{
				string name = s+"://";
				if(!_launchURL.StartsWith(name)) continue;
				_launchScheme = s;
				
				string tail = _launchURL.Substring(name.Length, _launchURL.Length - name.Length);
                if(tail.StartsWith("?"))
                {
                    tail = tail.Substring(1);
                    string[] splitted = tail.Split(new char[]{'&'});
                    foreach(string ss in splitted)
                    {
                        // Pieces without exactly one = are dropped, so a=b=c and a bare flag are
                        // skipped. A repeated key keeps its last value, and values are stored as
                        // written, without URL decoding.
                        string[] splitted2 = ss.Split(new char[]{'='});
                        if(splitted2.Length == 2)
                        {
                            Debug.Log(string.Format("AppCustomUrl::_parseUri: {0}={1}", splitted2[0], splitted2[1]));
                            _queryParamMap[splitted2[0]] = splitted2[1];
                        }
                    }
                }
				
				
				break;
			}
		}
		
		public void initialize()
		{
            _launchURL = FacebookCombo.getAppLaunchUrl();
            Log.Warn("{0}", _launchURL);
			_parseUrl();
		}


		//判斷是否讀過launchURL
		//直接使用URL參數
		//返回url中对应的值
		public string GetParamByID(string id)
		{
			// Before initialize has filled _launchURL, or when it is empty, every id yields an
			// empty string.
			if(_launchURL.Length == 0)
			{
				Debug.LogWarning("AppCustomUrl::ParseAppUrl: Need to call ParseAppUrl first!");
				return string.Empty;
            }

            if(_queryParamMap.ContainsKey(id))
            {
                return _queryParamMap[id];
            }
            else
            {
                return string.Empty;
            }
        }
	}
}
