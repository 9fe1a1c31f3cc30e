/*
 * Loads a class-selection content prefab, clones it under a parent, and drives an embedded
 * ClassSelect window through its lifetime. Start builds the window hidden and raises isStart.
 * StartMenu waits for that flag, then initialises and shows the window. It then waits until the
 * close callback removes the content and raises isEnd. End is a separate teardown that plays the
 * window's end sequence before destroying it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
internal sealed class HomeAdditionalContentClassSelect : HomeAdditionalContentResultBase
{
	internal bool isStart { get; private set; }

	internal bool isEnd { get; private set; }

	[UnityEngine.SerializeField]
	internal UIPanel panelRoot;

	[UnityEngine.SerializeField]
	internal ClassSelect classSelectPrefab;

	private ClassSelect classSelect;

    internal static IEnumerator Create(MonoBehaviour parent, System.Action<HomeAdditionalContentClassSelect> onComplete)
    {
        string _editorPath = "Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContentClassSelect";
        string _packPath = System.IO.Path.GetDirectoryName(_editorPath);
        string _fileName = System.IO.Path.GetFileName(_editorPath);
        // Joins the directory and the file name back with "/", so
        // "Menu/AdditionalContent/HomeAdditionalContent" and "HomeAdditionalContentClassSelect"
        // form the pack path that is loaded.
        _packPath = _packPath + "/" + _fileName;

        Debug.Log("**[S]editorPath=" + _editorPath);
        Debug.Log("**[S]packPath=" + _packPath);
        Debug.Log("**[S]fileName=" + _fileName);

        yield return parent.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentClassSelect>(_packPath, (_asset) =>
        {
            // A missing asset is logged and reported as null through onComplete; otherwise the
            // clone is parented to the GameObject of parent.
            if (_asset == null)
            {
                Debug.LogError("HomeAdditionalContentClassSelect#LoadAsset 指定ファイルが見つかりません。" + "path=" + _editorPath + " type=HomeAdditionalContentClassSelect");
                onComplete(null);
                return;
            }
            onComplete(Utility.Instantiate<HomeAdditionalContentClassSelect>(parent.gameObject, _asset.gameObject));
        }, false, true));
    }

	public override bool LowerControl
	{
		get
		{
			return false;
		}
	}

	protected override IEnumerator Start()
	{
		yield return base.Start();
		LocalVisible = false;
		classSelect = Utility.Instantiate<ClassSelect>(panelRoot.gameObject, classSelectPrefab.gameObject);
		classSelect.gameObject.SetActive(false);
		classSelect.closeButtonCallBack += new ClassSelect.CloseButtonCallBack(callBackCloseButton);
		isStart = true;
	}

	internal IEnumerator End()
	{
		yield return base.StartCoroutine(classSelect.RunEnd());
		MenuUtility.Destroy(classSelect.gameObject);
		classSelect = null;
		yield break;
	}

	internal override IEnumerator StartMenu()
	{
		// Start runs as a coroutine, so StartMenu can be entered before classSelect exists;
		// polling isStart keeps the later lines from touching a null field.
		while (!isStart)
		{
			yield return null;
		}
		LocalVisible = true;
		yield return base.StartCoroutine(classSelect.RunInit());
		classSelect.gameObject.SetActive(true);
		classSelect.ReqDisp(true);
		while (!isEnd)
		{
			yield return null;
		}
		yield break;
	}

	private void callBackCloseButton()
	{
		// Removes the content first, then raises isEnd so the waiting loop in StartMenu returns on
		// its next frame.
		ContentManager.RemoveContent(base.gameObject);
		isEnd = true;
	}
}
