/*
 * Shows one tutorial image and then removes it. ReqSet loads the image through the base class, and
 * Update moves it through hidden, shown and waiting states. On the first frame that has a texture,
 * the image is made transparent and its panel takes Depth. Once the texture is enabled it is shown
 * pixel-perfect, scaled by the Init rate and held while isWait is true; after that it is cleared.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
class TutorialImageSetter : AsyncTextureSetterBase
{

	

	float		resolutionCorrespondenceRate = 0;
	bool		isRate = false;
	bool		isDisp = false;
	bool		isFirst = false;
	bool		isComplete = false;
	float		waitTime = 0;
	// 取得
	internal bool IsDisp { get { return( isDisp ); } }
	internal bool IsComplete { get { return( isComplete ); } }
	// 取得and設定
	internal bool isWait { get; set;}

	void Start()
	{
	}

	void Update()
	{
		if (!isDisp)
		{
			return;
		}

		if (!isComplete)
		{
			if (!isFirst && texture!=null)
			{
				texture.alpha = 0;
				UIPanel panel = gameObject.GetComponentInChildren<UIPanel>();
				if (panel != null)
				{
					panel.depth = Depth;
				}

				isFirst = true;
			}
			if (isFirst && texture!=null && texture.enabled)
			{
				texture.alpha = 1;
				texture.MakePixelPerfect();
				if (isRate)
				{
					texture.transform.localScale *= resolutionCorrespondenceRate;
				}

				isComplete = true;
				
				// A wait of zero or less holds the image until SetWait(false); a positive wait
				// clears isWait after that many seconds.
				if( waitTime <= 0 )
				{
					isWait			= true;			// 待ち状態
				}
				else
				{
					StartCoroutine(StartWaitForSeconds(waitTime));
				}
			}
			
		}
		else if (texture!=null && texture.enabled && !isWait)
		{
			// Clear resets isDisp, so Update returns early until the next ReqSet.
			Clear();
		}
	}


	
	//デフォルト状態
	public void Init(float resolutionCorrespondenceRate)
	{
		// Init with a rate turns scaling on; Init() passes 1, which leaves the size unchanged.
		isRate = true;
		this.resolutionCorrespondenceRate = resolutionCorrespondenceRate;
		
		Clear();

	}


	public void Init()
	{
		Init(1f);
	}

	/// <summary> 指定条件の説明をロード. </summary>
	internal void ReqSet(TutorialTipCondition condition)
	{
		var data = TutorialTipDatabase.GetTip(condition);
		if( data != null ) {
			ReqSet(data.image_name, data.wait_time);
		}
	}

	/// <summary> 指定画像をロード. </summary>
	internal void ReqSet(string imageFileName, float waitTime)
	{
		Clear();
		// Set after Clear, which resets isDisp, so Update starts working on the new image.
		isDisp = true;
		this.waitTime = waitTime;
		ReqSet("Menu/Common/TutorialImage/TutorialImage",  "TutorialImage", imageFileName, "Texture (Enemy)");
	}
	
	internal override void Clear()
	{
		base.Clear();

		MenuUtility.Destroy(objChild);
		objChild = null;
		isFirst = false;
		isComplete = false;
		isDisp = false;
	}
	
	



	
	internal IEnumerator StartWaitForSeconds(float seconds)
	{
		isWait			= true;			// 待ち状態
		yield return new WaitForSeconds(seconds);
		isWait			= false;		// 待ち状態解除
	}
	
	internal void SetWait(bool isWait)
	{
		this.isWait = isWait;
	}
}
