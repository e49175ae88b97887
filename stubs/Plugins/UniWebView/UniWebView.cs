// Stand-in for the UniWebView plug-in (an in-app web view): there is no browser. Load takes url as
// the page shown (currentUrl, and kept in loadedUrls) and reports it loaded. ReceivedMessage is the
// page's way back, as the plug-in's native side calls it: a URL in a scheme added with
// AddUrlScheme reaches OnReceivedMessage.
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadBeginDelegate(UniWebView webView);
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

	public event LoadBeginDelegate OnLoadBegin;
	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;

	public static readonly List<string> loadedUrls = new List<string>();

	public string url;
	public string currentUrl { get; private set; }
	public bool shown { get; private set; }
	readonly List<string> _schemes = new List<string>();

	public void AddUrlScheme(string scheme)
	{
		_schemes.Add(scheme);
	}

	public void Show()
	{
		shown = true;
	}

	public void Hide()
	{
		shown = false;
	}

	public void Load()
	{
		currentUrl = url;
		loadedUrls.Add(url);
		if (OnLoadBegin != null)
			OnLoadBegin(this);
		if (OnLoadComplete != null)
			OnLoadComplete(this, true, null);
	}

	public void ReceivedMessage(string rawMessage)
	{
		UniWebViewMessage message = new UniWebViewMessage(rawMessage);
		if (_schemes.Contains(message.scheme) && OnReceivedMessage != null)
			OnReceivedMessage(this, message);
	}

	public void WebViewDone(string message)
	{
		Hide();
		Destroy(this);
	}
}

public struct UniWebViewMessage
{
	public string rawMessage { get; private set; }
	public string scheme { get; private set; }

	public UniWebViewMessage(string rawMessage) : this()
	{
		this.rawMessage = rawMessage;
		int end = rawMessage.IndexOf("://");
		scheme = end < 0 ? string.Empty : rawMessage.Substring(0, end);
	}
}
