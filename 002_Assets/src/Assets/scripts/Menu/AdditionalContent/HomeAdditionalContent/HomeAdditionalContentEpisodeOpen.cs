/*
 * Loads an episode-opening notice prefab and plays it. A message effect runs first. A shared
 * window then tweens in, showing the chapter name and title of the user's current episode.
 * StartMenu drives the whole sequence and removes the content from ContentManager once the window
 * has tweened out again; that out-tween is started by OnClose through RunEnd. The ReqDisp
 * overloads all funnel into the two-argument form, which only switches the window tween in or out.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal sealed class HomeAdditionalContentEpisodeOpen : HomeAdditionalContentResultBase
{
	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContentEpisodeOpen";

	[UnityEngine.SerializeField]
	private MenuTween tweenShareWindow;

	[UnityEngine.SerializeField]
	private UILabel labelEpisodeName;

	[UnityEngine.SerializeField]
	private MissionResultContentMessage messageEffectPrefab;

	[UnityEngine.SerializeField]
	private GameObject messageEffectParent;

	private MissionResultContentMessage messageEffect;

    internal static IEnumerator Create(MonoBehaviour coroutineRoot, System.Action<HomeAdditionalContentEpisodeOpen> onComplete)
    {
        string _editorPath = PREFAB_NAME;
        // The pack path is rebuilt from the directory plus "/" plus the file name. A missing asset
        // is logged and reported as null; otherwise the clone is created with no parent.
        string _packPath = System.IO.Path.GetDirectoryName(_editorPath);
        string _fileName = System.IO.Path.GetFileName(PREFAB_NAME);
        _packPath = _packPath + "/" + _fileName;

        Debug.Log("**[S]editorPath=" + _editorPath);
        Debug.Log("**[S]packPath=" + _packPath);
        Debug.Log("**[S]fileName=" + _fileName);

        yield return coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentEpisodeOpen>(_packPath, (_asset) =>
        {
            if (_asset == null)
            {
                Debug.LogError("HomeAdditionalContentEpisodeOpen#LoadAsset 指定ファイルが見つかりません。" + "path=" + PREFAB_NAME + " type=HomeAdditionalContentEpisodeOpen");
                onComplete(null);
                return;
            }
            onComplete(Utility.Instantiate<HomeAdditionalContentEpisodeOpen>(null, _asset.gameObject));
        }, false, true));
    }

	internal void init()
	{
		base.gameObject.SetActive(true);
		string text = "debug test";
		// The label keeps its placeholder text unless the user's episode_id resolves to episode
		// data that has chapter data attached; both are needed to fill the two format arguments.
		EpisodeData episodeData = Database<EpisodeDatabase, EpisodeData>.Get(GameManager.UserData.ReferenceValue.episode_id);
		if (episodeData != null && episodeData.chapterData != null)
		{
			text = MenuUtility.GetText("C_MENU_EPISODE_OPEN_FORMAT", new object[]
			{
				episodeData.chapterData.chapter_name,
				episodeData.chapterData.chapter_title_name
			});
		}
		this.labelEpisodeName.text = text;
	}

	internal override IEnumerator StartMenu()
	{
		this.init();
		base.LocalVisible = false;
		yield return null;
		base.LocalVisible = true;
		this.messageEffect = Utility.Instantiate<MissionResultContentMessage>(this.messageEffectParent, this.messageEffectPrefab.gameObject);
		while (!this.messageEffect.IsEnd())
		{
			yield return null;
		}
		// The window is requested only after the message effect reports it has ended, so the two
		// never play at the same time.
		this.ReqDispIn();
		while (!this.IsDispInEnd())
		{
			yield return null;
		}
		// Nothing in StartMenu starts the out-tween; this loop waits until OnClose runs RunEnd,
		// and only then is the content removed.
		while (!this.IsDispOutEnd())
		{
			yield return null;
		}
		ContentManager.RemoveContent(base.gameObject);
		yield break;
	}

	internal IEnumerator RunEnd()
	{
		base.LocalControl = false;
		this.ReqDisp(false);
		while (!this.IsDispOutEnd())
		{
			yield return null;
		}
		yield break;
	}

	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0f);
	}

	public void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn)
		{
			this.tweenShareWindow.ReqDispIn();
		}
		else
		{
			this.tweenShareWindow.ReqDispOut();
		}
	}

	public void ReqDispIn()
	{
		this.ReqDisp(true, 0f);
	}

	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		this.ReqDisp(false, 0f);
	}

	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	public bool IsDispInEnd()
	{
		return this.tweenShareWindow.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return this.tweenShareWindow.IsDispOutEnd();
	}

	private void OnClose()
	{
		base.StartCoroutine(this.RunEnd());
	}
}
