/*
 * Builds a child prefab under the component, finds its UITexture and queues a PNG from streaming
 * assets into it through AsyncTextureLoadManager; BondIconSetter adds bond-specific image naming,
 * an alpha that survives reloads, and teardown of the child. The base ReqSet overloads all lead
 * into the five-argument form, which creates the child once and reuses that texture for later
 * requests. Clear and OnDestroy cancel queued requests for the texture, so a late load is not
 * applied to a cleared or destroyed icon.
 */
using System;
using UnityEngine;


[Serializable]
class AsyncTextureSetterBase : MonoBehaviour
{
    [SerializeField]
    protected string imageFileName = null;
    protected GameObject objChild;
    protected UITexture texture;
    /// <summary>
    /// Becomes true only once a load is actually queued, that is when both pathAssets and
    /// imageFileName were non-null.
    /// </summary>
    protected bool blReqSet;
    [SerializeField]
    private int depth = -1;


    internal string ImageFileName { get { return imageFileName; } }

    internal int Depth 
    {
        get { return depth; } 
        set { depth = value; } 
    }

    internal bool IsLoaded { get { return texture != null && texture.mainTexture != null; } }


    internal UITexture Texture { get { return texture; } }


    void OnDestroy()
    {
        AsyncTextureLoadManager.Cancel(texture);
    }


    internal virtual void ReqSet(
        string pathPrefab,
        string pathAssets,
        string imageFileName,
        string objectName,
        int depth)
    {
        // Stored before delegating so the new child's texture gets this depth; if the child
        // already exists, the new value is not applied to it.
        this.depth = depth;
        ReqSet(pathPrefab, pathAssets, imageFileName, objectName, null);
    }


    internal virtual void ReqSet(
        string pathPrefab,
        string pathAssets,
        string imageFileName,
        string objectName)
    {
        ReqSet(pathPrefab, pathAssets, imageFileName, objectName, null);
    }

    internal virtual void ReqSet(
        string pathPrefab,
        string pathAssets,
        string imageFileName,
        string objectName,
        Action<UITexture> onComplete)
    {
        this.imageFileName = imageFileName;

        // The prefab is instantiated only once; later calls keep the existing child and texture
        // and just queue a new image.
        if (objChild == null
        &&  pathPrefab != null && objectName != null)
        {
            // 自身の子として生成
            objChild = MenuUtility.CreateFromPrefab(gameObject, pathPrefab);

            // テクスチャ
            texture = Utility.SearchComponentInChildren<UITexture>(objChild, objectName);
            texture.depth = depth;
        }

        string path = null;
        if (pathAssets != null && imageFileName != null)
        {
            string name = imageFileName + ".png";
            // For pathAssets "ClassIcon" and imageFileName "ClassBase3", this yields the
            // streaming-assets folder, then ClassIcon/, then ClassBase3.png.
            string pathStreamingAssets = Utility.PathCombine(Utility.ChangePathSeparator(Application.streamingAssetsPath), pathAssets + "/");
            path = pathStreamingAssets + name;
        }

        if (path != null)
        {
            AsyncTextureLoadManager.ReqAsyncLoadTexture(texture, path, onComplete);
            blReqSet = true;
        }

    }


    internal virtual void Clear()
    {
        if (texture != null)
        {
            AsyncTextureLoadManager.Cancel(texture);
            // Blanking and hiding keeps the old image off screen until the loader activates the
            // texture again.
            texture.mainTexture = null;
            texture.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// バディアイコン画像を非同期で読み込んで設定する
/// </summary>
[Serializable]
class BondIconSetter : AsyncTextureSetterBase
{
	private string bondIconName;
	private UITexture bondIconTexture;
	private float bondIconAlpha = 1f;

	internal string GetIconName {
		get { return bondIconName; }
	}

	void Start()
	{
		// Covers an image name set in the inspector, which never went through ReqSet.
		if (blReqSet == false && !string.IsNullOrEmpty(imageFileName)) {
			ReqSet (imageFileName);
		}
	}

	void Update()
	{
		// Polls each frame until the icon texture exists, then applies the stored alpha once;
		// Clear resets this field so a rebuilt icon gets the alpha again.
		if (bondIconTexture == null) {
			bondIconTexture = base.gameObject.GetComponentInChildren<UITexture> ();
			if (bondIconTexture != null) {
				bondIconTexture.color = new Color (1f, 1f, 1f, bondIconAlpha);
			}
		}
	}

	internal void ReqSet(BondData bondData, Sex recipientSex, int depth)
	{
		Depth = depth;
		ReqSet (bondData, recipientSex);
	}

    internal void ReqSet(BondData bondData, Sex recipientSex)
    {
        // Sex values other than Man and Woman request nothing.
        switch (recipientSex)
        {
        case Sex.Man:
            ReqSet(bondData.icon_man);
            break;

        case Sex.Woman:
            ReqSet(bondData.icon_woman);
            break;
        }
    }

    internal void ReqSet(string imageFileName)
	{
        // Clear destroys the old child, so the base call below instantiates a fresh prefab each
        // time.
        Clear();
        bondIconName = imageFileName;

		// アイコン表示
		string pathPrefab = "Menu/Common/BondIcon/BondIcon";
		string objectName = "BondIcon";
		// Arguments follow the base order: the "BondIcon" value is used as the asset folder and
		// "Texture (Icon)" is the child object searched for.
		base.ReqSet (pathPrefab, objectName, imageFileName, "Texture (Icon)");
	}

	internal override void Clear()
	{
		base.Clear();
		MenuUtility.Destroy (objChild);
		objChild = null;
		bondIconTexture = null;
	}

	internal void SetIconAlpha(float alpha){
		// Kept so that Update can apply it to a texture found later.
		bondIconAlpha = alpha;
		if (bondIconTexture != null) {
			bondIconTexture.color = new Color (1f, 1f, 1f, alpha);
		}
	}
}
