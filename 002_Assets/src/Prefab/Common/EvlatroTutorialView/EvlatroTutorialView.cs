/*
 * Shows two tutorial images in turn and reports when the user has dismissed both. Once Start has
 * run, Update requests image 1, requests image 2 after image 1 completes, and marks each image as
 * shown when its setter reports completion; the fade panel is hidden as soon as image 1 is ready.
 * ClickOK closes image 1 first and then image 2, and the second close sets IsFinish and stops
 * Update.
 */
using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// ペリストチュートリアル画面
/// </summary>
[Serializable]
sealed internal class EvlatroTutorialView : AdditionalContentAdapterForNGUI
{

	internal bool IsFinish
	{
		get
		{
			return finish;
		}
	}

	// -- インターフェースフィールド --
	[SerializeField]
	private TutorialImageSetter		mTutorialImage01;
	[SerializeField]
	private TutorialImageSetter		mTutorialImage02;
	[SerializeField]
	private UIPanel					mPanelTutorial01;
	[SerializeField]
	private UIPanel					mPanelTutorial02;
	[SerializeField]
	private UIPanel					mPanelFade;
	// -- インターフェースフィールド終 --

	// -- インスタンス取得メソッド --

	/// <summary>インスタンス取得</summary>
	internal static EvlatroTutorialView Create()
	{
		return MenuUtility.CreateFromPrefab<EvlatroTutorialView>(null, "Menu/Common/EvlatroTutorialView/EvlatroTutorialView");
	}

	/// <summary>
	/// bEnable is set only after the base Start finishes, so Update does nothing until then.
	/// </summary>
	protected override IEnumerator Start()
	{
		yield return this.StartCoroutine( base.Start() );
		this.finish = false;
		this.bEnable = true;
		this.mPanelFade.gameObject.SetActive( true );
	}

	private void Update()
	{
		if( !this.bEnable ) return;

		// Image 2 is requested only on a later frame, after image 1 reports completion.
		if( !this.bLoadImage01 )
		{
			this.bLoadImage01 = true;
			this.mTutorialImage01.Init();
			this.mTutorialImage01.ReqSet( TutorialTipCondition.FirstEvlatro01 );
		}
		else
		if( !this.bLoadImage02 && this.mTutorialImage01.IsComplete )
		{
			this.bLoadImage02 = true;
			this.mTutorialImage02.Init();
			this.mTutorialImage02.ReqSet( TutorialTipCondition.FirstEvlatro02 );
		}

		if( this.bLoadImage01 && this.mTutorialImage01.IsComplete && !this.bDispImage01 )
		{
			this.mPanelFade.gameObject.SetActive( false );
			this.bDispImage01 = true;
		}
		if( this.bLoadImage02 && this.mTutorialImage02.IsComplete && !this.bDispImage02 )
		{
			this.bDispImage02 = true;
		}
	}

	internal void ClickOK()
	{
		Debug.Log("ClickOK");
		// A click while neither image is marked as shown does nothing, including between
		// dismissing image 1 and image 2 completing.
		if( this.bDispImage01 )
		{
			this.bDispImage01 = false;
			this.mTutorialImage01.Clear();
			this.mPanelTutorial01.gameObject.SetActive( false );
		}
		else if( this.bDispImage02 )
		{
			this.bDispImage02 = false;
			this.mTutorialImage02.Clear();
			this.mPanelTutorial02.gameObject.SetActive( false );
			this.finish = true;
			this.bEnable = false;
		}
	}

	// -- プライベートフィールド --
	private bool             finish;
	private bool             bEnable;
	/// <summary>
	/// The bLoad flags record that a request was sent; the bDisp flags record that the image
	/// finished loading and has not yet been dismissed.
	/// </summary>
	private bool             bLoadImage01;
	private bool             bLoadImage02;
	private bool             bDispImage01;
	private bool             bDispImage02;
}
