/*
 * Opens a platform web page in an in-app UniWebView after a token exchange. UjReportMP starts
 * getUjToken, which builds a signed token URL with getTokenAPI, downloads it through WWW and
 * parses the JSON reply. It then pulls out the token, builds a signed login URL with
 * getMemLoginAPI and passes that URL to runWebView. Each signature is a checkkey taken from an MD5
 * hash of the request fields plus the configured client secret. A "close" message from the page,
 * destroyWebView, and the request error, unparsable-reply and error-code paths all invoke
 * onDestroyWebView. Only platform id 0 is handled.
 */
using System.Collections;
using Game.Conf;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Extension;
using LitJson;
using Boomlagoon.JSON;
using UnityEngine;

using System;
using System.Text;
using System.Security.Cryptography;

public class ReportManager : SingletonBase<ReportManager> {

    public delegate void WebViewDelegate();
    /// <summary>
    /// Called when the web view is closed and on the failure paths listed in getUjToken, letting
    /// the caller restore its own UI.
    /// </summary>
    public WebViewDelegate onDestroyWebView = null;
    /// <summary>
    /// Non-null while a web view is open; runWebView refuses to open a second one until
    /// destroyWebView clears it.
    /// </summary>
    private UniWebView _webViewInstance = null;

    private void OnDestroyWebView()
    {
        if(onDestroyWebView != null)
            onDestroyWebView();
    }

	/// <summary>
	/// The list is read by position: [0] a boxed int platform id, [1] a boxed double timestamp in
	/// seconds, [2] a boxed int redirect number. Other boxed types make the casts throw.
	/// </summary>
	public void UjReportMP(ArrayList arge)
	{
        // Started by method name, so it can be stopped with StopCoroutine using the same name.
        StartCoroutine("getUjToken", arge);
        
	}

    private IEnumerator getUjToken(ArrayList arge)
    {
        int platform_id = (int)arge[0];

        string url = getTokenAPI((double)arge[1], platform_id);
        Debug.Log("UjReportMP api : " + url);

        // wwww escable url
        url = System.Uri.EscapeUriString(url);
        WWW data = new WWW(url);

        // Yields one frame at a time until the download finishes.
        while(!data.isDone)
        {
            yield return null;
        }
        if(!string.IsNullOrEmpty(data.error))
        {
            Debug.LogError("get Uj Token failed : " + data.error);
            OnDestroyWebView();
            yield break;
        }


        string recv = data.text;
        Debug.Log("UjReportMP recv : " + recv);

        // A reply that cannot be parsed ends the flow and fires the destroy callback.
        JSONObject json = JSONObject.Parse(recv);
        if (json == null)
        {
            OnDestroyWebView();
            yield break;
        }

        // Other platform ids finish here without opening a page and without invoking the callback.
        if(platform_id == 0)
        {
            string code = json.GetString("code");
            // Code "1" is the success path; any other code is logged and fires the destroy
            // callback.
            if(code.Equals("1"))
            {
                string data_str = json.GetValue("data").ToString();
                // The data field is read as a string, its backslashes are removed and surrounding
                // quotes are trimmed, and the result is parsed again as JSON to read "token".
                data_str = data_str.Replace("\\",string.Empty);
                if(data_str.Substring(0,1).Equals("\""))
                {
                        data_str = data_str.Substring(1, data_str.Length-2);
                }
                if(data_str.Substring(data_str.Length-1,1).Equals("\""))
                {
                        data_str = data_str.Substring(0, data_str.Length-2);
                }
            
                JSONObject json2 = JSONObject.Parse(data_str);
                string token = json2.GetString("token");
  
                string path = string.Empty;
                int redirect = (int)arge[2];
                // A ctype of -1 keeps the ctype key out of the login data JSON.
                path = getMemLoginAPI(token, redirect, platform_id, -1);

                Debug.Log("UjReportMP path :" + path);
                if(!string.IsNullOrEmpty(path))
                {
                    Debug.Log("run web view");
                   
                    runWebView(path);
                }
                else
                {
                    Debug.Log("open Url");
                    Application.OpenURL(path);
                }
            }
            else
            {
				Debug.LogError("UjToken code : " + code + " / errormsg : " + recv);
				OnDestroyWebView();
            }
        }

    }

    
	private string getTokenAPI(double sec, int platform_id)
    {
        int gameid = 0;
        string client_secret;
        string url;

        int timestamp_int;
        int accounttype_int = 2;

        string timestamp = sec.ToString();

        // connect
        if(platform_id == 0)
        {
            // srctype 2 and account type 0 are fixed for platform 0.
            timestamp_int = 2;
            accounttype_int = 0;
            client_secret = string.Empty;
            url = string.Empty;
            ConfigPlatform platform = SingletonBase<ConfigManager>.Instance.GetConfig<ConfigPlatform>();
            
            gameid = platform.GameID;
            client_secret = platform.Client_Secret;
            // Placeholders 0 to 5 are filled below with gameid, timestamp, account type, srctype,
            // account id and checkkey.
            url = platform.GetTokenApi + "&gameid={0}&timestamp={1}&account_type={2}&srctype={3}&gameaccount={4}&checkkey={5}";
        }
        else
        {
			// Any platform other than 0 gets the literal text "Null" instead of a URL.
			return "Null";
        }
        
        // The hashed string joins gameid, account id, account type, srctype, timestamp and client
        // secret in that order, which differs from the order of the URL parameters.
        string md5 = gameid.ToString() + SingletonBase<Game.Play.Player>.Instance.PlayerAcc.accId.ToString() + accounttype_int.ToString() + timestamp_int.ToString() + timestamp + client_secret;
        md5 = MD5Encoding(md5);

        // The checkkey keeps the first 12 and last 12 characters of the 32-character hex hash,
        // that is characters 0 to 11 and 20 to 31, for 24 in all.
        string md5result = md5.Substring(0, 12) + md5.Substring(md5.Length - 12, 12);
        if(GameConfig.DEBUG)
        Debug.Log("checkkey : " + md5result);

        string apiurl = string.Format(url, gameid, timestamp, accounttype_int, timestamp_int, SingletonBase<Game.Play.Player>.Instance.PlayerAcc.accId, md5result);

        return apiurl;
    }

    private string getMemLoginAPI(string token, int redirect, int platform_id, int ctype = -1)
    {
		        
        int gameid = 0;
        string client_secret;
        string url;
        int redirectno = redirect;
        //0:connect 1:mem 2:reg
        int showtype;
        // Uses the current Unix time in whole seconds, not the timestamp passed to getTokenAPI.
        string timestamp = getNowUTCTime().ToString();

        
        // mem
        if(platform_id == 0)
        {
            // showtype 1 is fixed for platform 0.
            showtype = 1;
			client_secret = string.Empty;
			url = string.Empty;
			ConfigPlatform platform = SingletonBase<ConfigManager>.Instance.GetConfig<ConfigPlatform>();
			
			gameid = platform.GameID;
			client_secret = platform.Client_Secret;
			url = platform.PlatformLoginUrl + "?gameid={0}&token={1}&redirectno={2}&timestamp={3}&checkkey={4}&showtype={5}&data={6}";
        }
        else
        {
			return string.Empty;
        }

        // The hashed string joins gameid, token, redirect number, timestamp and client secret, and
        // is cut to a 24-character checkkey in the same way as the token request.
        string md5 = gameid.ToString() + token.ToString() + redirectno.ToString() + timestamp + client_secret;
        md5 = MD5Encoding(md5);
        
        string md5result = md5.Substring(0,12) + md5.Substring(md5.Length - 12,12);

		Debug.Log("checkkey : " + md5result);

        //_data json {"devicetype":"android","lan":"en"}
        JsonData jsondata = new JsonData();
        jsondata["nickname"] = Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerInfo.GID;
        // Any platform other than Android is reported as "ios".
        jsondata["devicetype"] = Application.platform == RuntimePlatform.Android ? "android" : "ios"; 
        
        if(platform_id == 0)
        {
            if(Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerSetting.Language == Game.Common.BuildLanguage.English)
            {
                // "lan" is added only for English; for other languages the key is omitted.
                jsondata["lan"] = "en";
            }
            
            if(ctype != -1)
            {
                jsondata["ctype"] = ctype;
            }
        }
   
        // The data JSON is escaped on its own before being inserted as the last query parameter.
        string jsonstr = System.Uri.EscapeUriString(jsondata.ToJson());
        
        string apiurl = string.Format(url, gameid, token, redirectno, timestamp, md5result, showtype, jsonstr);

        return apiurl;
    }

    /// <summary>
    /// Get now timestap
    /// </summary>
    /// <returns>now timestap</returns>
    public static double getNowUTCTime()
    {
        // Both values are converted to whole seconds before subtracting, so the result is whole
        // seconds since the Unix epoch.
        long ticks = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
        long epochTicks = new DateTime(1970, 1, 1).Ticks / TimeSpan.TicksPerSecond;

        return ticks - epochTicks;
    }

    /// <summary>
    /// Md5 encoding
    /// </summary>
    /// <param name="text">code</param>
    /// <returns></returns>
	public static string MD5Encoding(string text)
	{
		StringBuilder sb = new StringBuilder();
		
		MD5 md5 = MD5.Create();
		// Hashes the UTF-8 bytes of the text; each of the 16 hash bytes becomes two lowercase hex
		// digits, giving 32 characters.
		byte[] bytehash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
		
		for(int i=0; i < bytehash.Length; i++)
		{
			sb.Append(bytehash[i].ToString("x2"));
		}
		
		string s = sb.ToString();
		Debug.Log("MD5 After :" + s);
		return s;
	} 

    /// <summary>
    /// Run UniWebView
    /// </summary>
    /// <param name="url">The url to open</param>
    /// <param name="onLoadComplete">Loading complete callback</param>
    public void runWebView(string url, UniWebView.LoadCompleteDelegate onLoadComplete = null)
    {
        // Only one web view is allowed; when one is already open, the URL is opened in the system
        // browser instead, and the destroy callback still fires.
        if(_webViewInstance == null)
        {
            // The UniWebView component is fetched from, or added to, this manager's own
            // GameObject.
            _webViewInstance = gameObject.GetAddComponent<UniWebView>();
            _webViewInstance.OnLoadBegin += OnLoadBegin;
			// The optional load-complete callback is subscribed here, but destroyWebView does not
			// unsubscribe it.
			_webViewInstance.OnLoadComplete += onLoadComplete;
			_webViewInstance.OnReceivedMessage += OnReceivedMessage;
            _webViewInstance.url = url;

            // Any exception while registering the close and browser schemes is swallowed, so the
            // page still opens.
            try
            {
                // uniWebView scheme
                _webViewInstance.AddUrlScheme("close");
                _webViewInstance.AddUrlScheme("browser");
            }
            catch(Exception)
            {
            }

            _webViewInstance.Show();
            _webViewInstance.Load();
        }
        else
        {
            Debug.Log("webview開啟失敗");
            Application.OpenURL(url);
            OnDestroyWebView();
        }
    }

    void OnLoadBegin(UniWebView webView) {
		Debug.Log("ok : " + webView.currentUrl);
    }
    
    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
		Debug.Log(message.rawMessage);
		Debug.Log("message:" + message.rawMessage);
		
		// The "close" scheme closes the view; the "browser" scheme opens the text after the last
		// "url=" in the raw message in the system browser.
		if(string.Equals(message.scheme,"close")){
			destroyWebView();
		}else if(string.Equals(message.scheme,"browser")){
			//_UCPARAMS_browser:::url=http://www.baidu.com:::browser_
			int urlIndex = message.rawMessage.LastIndexOf("url=");
			string url = message.rawMessage.Substring(urlIndex+4);
			Application.OpenURL(url);
		}
    }

    public void destroyWebView()
    {
        // Unsubscribes this manager's handlers, ends the view and clears the reference so
        // runWebView can open a new one.
        if(_webViewInstance != null)
        {
            _webViewInstance.Hide();
            _webViewInstance.OnLoadBegin -= OnLoadBegin;
			_webViewInstance.OnReceivedMessage -= OnReceivedMessage;
			_webViewInstance.WebViewDone(string.Empty);
			_webViewInstance = null;
        }

        // The callback fires even when no web view was open.
        OnDestroyWebView();
    }

}
