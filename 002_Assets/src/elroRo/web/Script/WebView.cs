#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID || UNITY_STANDALONE_OSX
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed
	//
	class WebView	:	AdditionalContentAdapterForNGUI
{
	internal string	Url					{	get {	return	__Url;			}
												set	{	__Url = value;	}		 }

	internal bool	IsClose				{	get	{	return	fClose;	}	}

internal static WebView Create() {
	return MenuUtility.CreateFromPrefab<WebView>(null, "Menu/Common/WebView/WebView");
}

internal static WebView Create(WebViewType webviewType) {
	var view = Create();
	view.webviewType = webviewType; 
	return view;
}

protected override IEnumerator Start()
{
	yield return StartCoroutine(base.Start());
 
	fClose = false;
				var	uiRootObj	=	GameObject.Find("UI Root (2D)");
		if (uiRootObj == null)
			uiRootObj = GameObject.Find ("UIRoot");
		if (uiRootObj != null)
			uiRootEx = uiRootObj.GetComponent<UIRootEx>();
	panelWebView.gameObject.SetActive(true);
	if (webviewType == WebViewType.Adventure) {
		panelButtonBack.gameObject.SetActive(false);
		panelButtonClose.gameObject.SetActive(false);
		panelButtonLogo.gameObject.SetActive(false);
		panelTitleBase.gameObject.SetActive(false);
		panelButtonNext.gameObject.SetActive(true);
	} else {
		panelButtonBack.gameObject.SetActive(true);
		panelButtonClose.gameObject.SetActive(true);
		panelButtonLogo.gameObject.SetActive(true);
		panelTitleBase.gameObject.SetActive(true);
		panelButtonNext.gameObject.SetActive(false);
	}

	yield return 0;

	var	vec	=	panelAnchorTop.transform.localPosition;
	panelButtonLogo.transform.localPosition	=	vec;
	panelTitleBase .transform.localPosition	=	vec;
	vec	=	panelAnchorTopLeft	.transform.localPosition;		panelButtonBack .transform.localPosition	=	vec;
	vec	=	panelAnchorTopRight	.transform.localPosition;		panelButtonClose.transform.localPosition	=	vec;
															panelButtonNext .transform.localPosition	=	vec;

	fMoved	=	false;
	menuTweenWebView.gameObject.SetActive(true);
	menuTweenWebView.ReqDisp(true);

	while(!fMoved){	yield return 0;	}

		webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();

		webViewObject.Init(
	(string msg) => {
		Debug.Log(String.Format("CallFromJS[{0}]", msg));
	});

	var	SpriteObj	=	GameObject.Find("Sprite (uiNewsBase)");
		if( SpriteObj != null ){
	var	widget			=	SpriteObj.GetComponent<UIWidget>();

		widget.width	=	Screen .width;
		widget.height	= 	Screen .height - TopBar.height;;
		}

	var retinaScale	=	(float)ResidentRoot.FirstResolution.height / uiRootEx.manualHeight;
	var deviceRate	=	uiRootEx.ScerrnHeight / uiRootEx.manualHeight;

	Debug.Log("WebView " + ResidentRoot.FirstResolution.height + "/" + Screen.height );
	Debug.Log("uiRootEx.ResolutionCorrespondenceRate:" + uiRootEx.ScerrnHeight / uiRootEx.manualHeight+":"+ retinaScale );
	Debug.Log("dpi " + Screen.dpi);
	Debug.Log("name " + GetDeviceInfo.Name());
	
		float	webViewObjectMargin	=	(TopBar.height-1) / deviceRate * retinaScale;
	if (GetDeviceInfo.Name().StartsWith("iPad") && Screen.dpi >= 260.0f && Screen.height<1000) {
		webViewObjectMargin	=	webViewObjectMargin * 2;
		Debug.Log("retina on");
	}
	Debug.Log("mu "+webViewObjectMargin);

	MessageApplicationGetTime	messageApplication	=	new MessageApplicationGetTime(

	delegate( Message message) {
		return (message.err != MessageErrorType.Connect);
	}, null);
	yield	return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(messageApplication.Send());

		if	(	messageApplication.err == MessageErrorType.Connect){
			fClose	=	true;
		}
				else if	( webViewObject != null ) {

		Debug.Log("WebView URL=[" + Url + "]");
		webViewObject.LoadURL(Url);
		webViewObject.SetMargins(0, (int)webViewObjectMargin, 0, 0);

		webViewObject.SetVisibility(true);

				switch(Application.platform){
	case RuntimePlatform.OSXEditor			:
	case RuntimePlatform.OSXPlayer			:
	case RuntimePlatform.IPhonePlayer		:
		webViewObject.EvaluateJS(
		@"window.addEventListener('load', function() {" +
		@"	window.Unity = {"+
		@"		call:function(msg) {" +
		@"			var iframe = document.createElement('IFRAME');" +
		@"			iframe.setAttribute('src', 'unity:' + msg);"+ 
		@"			document.documentElement.appendChild(iframe);" +
		@"			iframe.parentNode.removeChild(iframe);" +
		@"			iframe = null;"+
		@"		}	}}, false);"
		);
		break;
				}
		webViewObject.EvaluateJS(@"window.addEventListener('load', function() {" +
		@"	window.addEventListener('click', function() {" +
		@"		Unity.call('clicked');"+ 
		@"	}, false);" +
		@"}, false);");

	}
	fStart	=	true;
}

void	Update(){
}

void OnMenuTweenEndIn () {
	fMoved = true;
}

void OnMenuTweenEndOut () {
	fMoved = true;
}

/// <summary>
/// 閉じるボタンを押した処理
/// </summary>
internal void ClickClose () {
	Debug.Log("ClickClose");
	if( fMoved && fStart)
		fClose	=	true;
}
internal void ClickBack () {
	Debug.Log("ClickBack");
	webViewObject.EvaluateJS("history.back();");
}
internal void ClickTop () {
	Debug.Log("ClickTop");
	webViewObject.EvaluateJS("window.scroll(0,0);");
}
/// <summary>
/// 終了
/// </summary>
internal IEnumerator WaitClose () {
	fClose = false;		
	while (fClose == false)		{		yield return 0;		}		yield return 0;
	if (webViewObject != null) {
		webViewObject.SetVisibility(false);
		DestroyObject(webViewObject.gameObject);
		webViewObject = null;
	}
	fMoved = false;
	menuTweenWebView.ReqDisp(false);
	while (!fMoved) {	yield return 0;	}
	DestroyObject(gameObject);
}

[SerializeField]
	internal	UIPanel		panelWebView;
[SerializeField]
	internal	MenuTween	menuTweenWebView;
[SerializeField]
	internal	UISprite	TopBar;
[SerializeField]
	internal	UIPanel		panelButtonBack;
[SerializeField]
	internal	UIPanel		panelButtonClose;
[SerializeField]
	internal	UIPanel		panelButtonNext;
[SerializeField]
	internal	UIPanel		panelButtonLogo;
[SerializeField]
	internal	UIPanel		panelTitleBase;
[SerializeField]
	internal	UIPanel		panelAnchorTop;
[SerializeField]
	internal	UIPanel		panelAnchorTopLeft;
[SerializeField]
	internal	UIPanel		panelAnchorTopRight;

			string			__Url;
			WebViewObject	webViewObject;
			UIRootEx		uiRootEx;

bool					fClose		=	false;
bool					fMoved		=	false;
bool					fStart		=	false;
	WebViewType	webviewType;
}
#endif
