// Stand-in for the UniWebView plug-in: no page is fetched or drawn. The web view keeps its url, insets,
// whether it is shown and the scripts it is asked to run, prints each step, and reports a load through
// OnLoadComplete when it starts with a url or reloads.
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour {
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

	public event LoadCompleteDelegate OnLoadComplete;
	public bool backButtonEnable = true;
	public string url;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets();
	public bool shown { get; private set; }
	public readonly List<string> evaluated = new List<string>();

	void Start() {
		if (!string.IsNullOrEmpty(url)) {
			Reload();
		}
	}

	public void Show() {
		shown = true;
		Debug.Log("UniWebView: show " + url);
	}

	public void Hide() {
		shown = false;
		Debug.Log("UniWebView: hide");
	}

	public void Reload() {
		Debug.Log("UniWebView: load " + url);
		OnLoadComplete?.Invoke(this, true, null);
	}

	public void EvaluatingJavaScript(string script) {
		evaluated.Add(script);
		Debug.Log("UniWebView: run " + script);
	}
}

public class UniWebViewEdgeInsets {
	public int top;
}
