// Stand-in for WebViewObject (the unity-webview plugin's native web view, not rebuilt): keeps the URL, margins,
// visibility and the scripts it was asked to run, logs the page it is asked for, shows nothing and loads nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private Action<string> callback;

	/// <summary>The page asked for by LoadURL.</summary>
	public string Url { get; private set; }

	public bool IsVisible { get; private set; }

	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }

	/// <summary>Scripts asked for by EvaluateJS, in order.</summary>
	public List<string> EvaluatedScripts { get; } = new List<string>();

	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void LoadURL(string url)
	{
		Url = url;
		Debug.Log("WebViewObject.LoadURL " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		MarginLeft = left;
		MarginTop = top;
		MarginRight = right;
		MarginBottom = bottom;
	}

	public void SetVisibility(bool visibility)
	{
		IsVisible = visibility;
	}

	public void EvaluateJS(string js)
	{
		EvaluatedScripts.Add(js);
	}
}
