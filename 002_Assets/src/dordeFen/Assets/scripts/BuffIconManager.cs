/*
 * Cycles status buff icons in one spot, showing a single icon at a time and switching every half
 * second. AddBuffIcon clones the mission's icon template and keeps it only if the atlas has the
 * named sprite. A kept icon is parented here at the origin and returned, so the caller can later
 * hand it to RemoveBuffIcon; a rejected one yields null. IndividualSetting registers this manager
 * on the player.
 */
using System.Collections.Generic;
using UnityEngine;

/*==============================*/
/* ステータスバフアイコン管理       */
/*==============================*/
internal class BuffIconManager : CombatUI {

	/*==============================*/
	/* const define                 */
	/*==============================*/
	// アイコン切り替え時間
	private static readonly float DispChangeIntervalTime = 0.5f;

	/*==============================*/
	/* member                       */
	/*==============================*/
	internal List<UISprite> buffIconList = new List<UISprite>();
	internal int	buffIconCount = 0;
	internal float	elapsedTime = 0f;
	internal int	currentDispIconIndex = 0;

	/*==============================*/
	/* original function            */
	/*==============================*/
	/// <summary>
	/// 毎フレーム実行処理
	/// </summary>
	internal void Update() {
		// アイコン切り替え処理
		elapsedTime += Time.deltaTime;
		// With three icons, the index goes 0, 1, 2, 0 in 0.5 s steps, and time past 0.5 s is
		// dropped. With no icons, the index resets to 0 and the loop below does nothing.
		if (elapsedTime >= DispChangeIntervalTime) {
			// 表示するアイコン変更
			currentDispIconIndex += 1;
			// オーバフローしたら戻す
			if (currentDispIconIndex >= buffIconList.Count) {
				currentDispIconIndex = 0;
			}
			// タイマー戻し
			elapsedTime = 0f;
		}
		// 各アイコン制御
		for(int i = 0; i < buffIconList.Count; i++) {
			UISprite icon = buffIconList[i];
			// Every icon's alpha is rewritten each frame, so alpha set elsewhere lasts only until
			// the next Update.
			icon.alpha = i == currentDispIconIndex ? 1f : 0f;
		}
	}

	/// <summary>
	/// UIで使用するオブジェクトの組込み設定
	/// </summary>
	internal override void IndividualSetting() {
		if (player != null) {
			player.buffIconManager = this;
		}
	}

	/// <summary>
	/// 対象のステータスバフアイコン表示を追加
	/// </summary>
	/// <returns>アイコンオブジェクト</returns>
	/// <param name="iconName">追加するアイコン</param>
	internal UISprite AddBuffIcon(string iconName) {
		// システムのアイコンスプライトを仕ようしているので、Atlasを探してみて登録する
		UISprite icon = Instantiate(MissionController.Instance.buffIconSource, Vector3.zero, Quaternion.identity) as UISprite;
		// A name missing from the template's atlas destroys the clone and returns null.
		if (icon.atlas.GetSprite(iconName) != null) {
			// アイコンの中心点を選択して表示する
			MenuUtility.ChangeSpriteTexture(icon, iconName);

			if(MissionController.Instance.raidMission == true)
			{
				// Raid missions center the icon's pivot.
				icon.pivot = UIWidget.Pivot.Center;
			}

			// 不透明度初期化
			icon.alpha = 0f;
			// 配置
			icon.transform.parent = this.transform;
			icon.transform.localScale = Vector3.one;
			icon.transform.localPosition = Vector3.zero;
			// リストに追加
			buffIconList.Add(icon);
			// リストの2番目以降のアイコンを「透明」に初期化して並べ替え(同じIndex番号を表示しないため)
			OrderBuffIconList();
		} else {
			// 見つからなかったなら登録しない
			Destroy(icon.gameObject);
			icon = null;
		}
		// 追加したオブジェクトを返す
		return icon;
	}

	/// <summary>
	/// 対象のステータスバフアイコン表示を取り除く
	/// </summary>
	/// <param name="icon">外すアイコン</param>
	internal void RemoveBuffIcon(UISprite icon) {
		if (icon != null) {
			// リストから破棄
			buffIconList.Remove(icon);
			// リストの2番目以降のアイコンを「透明」に初期化して並べ替え(同じIndex番号を表示しないため)
			OrderBuffIconList();
			// オブジェクトを削除
			Destroy(icon.gameObject);
		}
	}

	/// <summary>
	/// バフアイコンリストの並べ替え実行処理
	/// </summary>
	private void OrderBuffIconList() {
		// 現在のアイコン参照Indexがオーバフローしたら戻す
		if (currentDispIconIndex >= buffIconList.Count) {
			// Keeps the index valid after the list shrinks; for example, showing index 2 of 3 and
			// then removing one icon resets the index to 0.
			currentDispIconIndex = 0;
		}
	}
}
