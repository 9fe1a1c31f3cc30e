/*
 * Adds NGUI-based content for the adventure screen and exposes its serialized UIRoot, UICamera,
 * ContentAllSetter and AdventurePanel through read-only properties. Its Start coroutine waits for
 * the base Start to finish, then creates a dummy object from an effect prefab under this
 * GameObject.
 */
using UnityEngine;
using System.Collections;

internal class AdventureAdditionalContent : AdditionalContentAdapterForNGUI
{
	[ImplAttribute][SerializeField] private UIRootEx					mUIRoot						= null;					/// UIRoot.
	[ImplAttribute][SerializeField] private UICamera					mUICamera					= null;					/// UICamera.
	[ImplAttribute][SerializeField] private ContentAllSetter			mContentAllSetter			= null;					/// 設定用スクリプト.
	[ImplAttribute][SerializeField] private AdventurePanel				mAdventurePanel				= null;					/// 探検ボタン

	internal bool	LowerVisibleFlag	= true;	/// 下層を表示するかどうかのフラグ.

	internal UIRootEx				uiRoot						{ get { return mUIRoot; } }
	internal UICamera				uiCamera					{ get { return mUICamera; } }
	internal ContentAllSetter		contentAllSetter			{ get { return mContentAllSetter; } }
	internal AdventurePanel		adventurePanel				{ get { return mAdventurePanel; } }

	// 下層を表示するか返す.
	public override bool LowerVisible
	{
		get
		{
			// The override returns exactly what the base class returns.
			return base.LowerVisible;
		}
	}

	/** 初期化 */
	protected override IEnumerator Start()
	{
		// Waiting on the base coroutine means the dummy is created only after the base setup has
		// completed.
		yield return StartCoroutine(base.Start());

		//エフェクト削除用ダミー
		MenuUtility.CreateFromPrefab(this.gameObject, "System/Effect/adventure_mp_dummy");
	}
}
