/*
 * Shows one invitation reward as a panel. setParam fills the item icon, the name and the
 * required-invite text, and remembers the item and the required count. SetCheckMarkByInvitedNum
 * later compares that count with how many people were invited, then shows a check mark and grays
 * out the icon once it is reached. OnClickPanel opens a prize detail dialog for the stored item,
 * but only while a SocialNetworkingContent is the current menu content.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal sealed class SocialNetworkingPrizePanel : MonoBehaviour
{
		/// <summary>
		/// [2014/2/14 Developer]	アイテム名.
		/// </summary>
		[SerializeField]
		private UILabel 						labelName = null;
		
		/// <summary>
		/// [2014/2/14 Developer]	説明文.
		/// </summary>
		[SerializeField]
		private UILabel							labelExplain1 = null;
		
		/// <summary>
		/// [2014/2/14 Developer]	アイテムアイコン.
		/// </summary>
		[SerializeField]
		private ItemIconSetter  				itemIcon = null;
		
		/// <summary>
		/// [2014/2/14 Developer]	スプライトチェックマーク.
		/// </summary>
		[SerializeField]
		private UISprite						spriteCheckMark = null;
		

		/// <summary>
		/// [2014/2/14 Developer]	アイテム情報.
		/// </summary>
		private ItemData            itemData = null;

		/// <summary>
		/// [2014/2/14 Developer]	報酬を受け取るのに必要な招待人数.
		/// </summary>
		private int inviteNum = 0;

		/// <summary>
		/// [2015/03/03]	アイテム名の枠サイズ.
		/// </summary>
		private int itemNameMaxWidth = 140;
		
		/// <summary>
		/// [2014/2/14 Developer]	アイテム情報をセットする.
		/// </summary>
		public void setParam(ItemData itemData, int quantity, int num, int index)
		{
				this.itemData = itemData;
				this.inviteNum = num;
						
				itemIcon.ReqSet (itemData);
				
				labelName.text = itemData.name + MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_ITEM_QTY") + quantity;
				labelExplain1.text = num + MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_ITEM_INVITE_GUIDE_1");

				// パネルの拡大縮小を戻す
				MenuUtility.SetLocalScaleXYZ (this.labelName.gameObject, 1.0f, 1.0f, 1.0f);
				MenuUtility.SetLocalScaleXYZ (this.labelExplain1.gameObject, 1.0f, 1.0f, 1.0f);
				
				// Each fill starts with the check mark hidden; SetCheckMarkByInvitedNum must be
				// called afterwards to show it.
				spriteCheckMark.gameObject.SetActive(false);

				// アイテム名の枠サイズを超えた場合、パネルサイズを固定する
				if (this.labelName.width > this.itemNameMaxWidth) {
						// The width is clamped to itemNameMaxWidth (140) so a long item name
						// cannot widen the panel; shorter names keep their own width.
						this.labelName.width = this.itemNameMaxWidth;
				}
		}


		/// <summary>
		/// [2014/2/14 Developer]	招待済の人数に応じて、表示するCheckMarkを変更する.
		/// </summary>
		/// <param name="invitedNum">招待済の人数.</param>
		internal void SetCheckMarkByInvitedNum(int invitedNum)
		{
				// アイコン画像の色の取得を試みる
				UITexture asset = this.itemIcon.GetComponentInChildren<UITexture>();

				// 必要人数以上に招待している場合
				if (inviteNum <= invitedNum)
				{
						// Reached when the invited count meets the requirement, e.g. inviteNum 3
						// with invitedNum 3 or more. With invitedNum 2 the else branch hides the
						// mark and restores the icon to white.
						spriteCheckMark.gameObject.SetActive(true);

						// アイコン画像を暗くする
						if (asset) {
								// asset is null when the icon has no UITexture child; then only
								// the check mark changes.
								asset.color = Color.gray;
						}
				}
				else
				{
						spriteCheckMark.gameObject.SetActive(false);

						// アイコン画像の色を元に戻す
						if (asset) {
								asset.color = Color.white;
						}
				}
		}


		/// <summary>
		/// [2014/2/14 Developer]	OnClickコールバック：報酬ボタン.
		/// </summary>
		public IEnumerator OnClickPanel()
		{
				_Log.W ("SocialNetworkingPrizePanel.OnClickPanel() S");

				SocialNetworkingContent content = MenuUtility.GetNowMenuContent () as SocialNetworkingContent;
				if (content == null ) {
						yield break;
				}

				// The dialog is parented under the content's panelRoot and is initialized one
				// frame after it is created.
				content.SetControl (false);
				MenuDialogPrizeDetail dialog = MenuDialogPrizeDetail.Create (content.panelRoot.gameObject);

				yield return 0;


				// ダイアログ表示.
				string strTitle = MenuUtility.GetText ("C_MENU_SOCIAL_DIFFUSION_ITEM_TITLE", new object[] { this.inviteNum });
				// The title is formatted with the required invite count stored by setParam, and
				// the dialog is filled from the stored item's id.
				dialog.Init (itemData.id, strTitle, false);
				dialog.ReqDispIn ();
				while (!dialog.IsDispInEnd ()) {
						yield return 0;
				}

				// Control is handed back while the dialog is fully shown so it can be operated.
				// The coroutine then waits until the dialog has finished hiding before cleaning
				// up.
				content.SetControl (true);

				// 何か押されるまで待つ.
				while (!dialog.IsDispOutEnd ()) {
						yield return 0;
				}

				content.RetControl ();
				MenuUtility.Destroy (dialog.gameObject);
				content.RetControl ();

				_Log.W ("SocialNetworkingPrizePanel.OnClickPanel() E");
		}
}
