/*
 * Presents an NPC portrait and a message window that both slide up from below the screen. Awake
 * hides the two groups. The Setup coroutine reads the NPC master data, moves both tweens one
 * screen height down and waits a frame. It then shows the groups, loads the portrait and spreads
 * the message across the labels. Run then starts the looping idle animation and the delayed
 * slide-in, and Release returns the sprite and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using gu3;

public class GachaContentGetBondsAbilityItem : MonoBehaviour
{
	/** モーションポートレイトのグループ. */
	[SerializeField]
	private GameObject groupMotionPortrait;

	/** メッセージウィンドウのグループ. */
	[SerializeField]
	private GameObject groupMessageWindow;

	/** モーションポートレイトのスプライト. */
	[SerializeField]
	private GachaContentCharacterMpSprite spriteCharacterMp;

	/** メッセージウィンドウのTweenポジションスプライト. */
	[SerializeField]
	private TweenPosSprite tweenMessageWindow = null;

	/** モーションポートレイトのTweenポジションスプライト. */
	[SerializeField]
	private TweenPosSprite tweenMpSprite = null;

	/** キャラクター名ラベル. */
	[SerializeField]
	private UILabel labelCharacterName;

	/** メッセージウィンドウラベル. */
	[SerializeField]
	private UILabel[] labelTalkMessage;

	/** 画面に表示するまでのディレイ時間. */
	[SerializeField]
	private float moveInDelaySec = 2.0f;

	internal void Awake()
	{
		// 初期非表示
		groupMotionPortrait.SetActive(false);
		groupMessageWindow.SetActive(false);
	}

	/** 
	 * 親画面を初期化.
	 */
	internal IEnumerator Setup( int npcId, string messageText )
	{
		// NPCマスタデータ
		NpcData data = Database<NpcDatabase, NpcData>.Get (npcId);

		//メッセージの表示
		string convertedText = MenuUtility.ConvertText (messageText);

		float fScrH = GlobalDefinition.BaseScreenHeight;

		// Both tweens are initialised with the offset (0, -BaseScreenHeight), one full base screen
		// height downward, before the groups become visible.
		MenuUtility.InitTweenPosSprite (tweenMessageWindow, 0, -fScrH);
		MenuUtility.InitTweenPosSprite (tweenMpSprite, 0, -fScrH);

		yield return 0;

		groupMotionPortrait.SetActive(true);
		groupMessageWindow.SetActive(true);

		// NPCの画像を設定
		spriteCharacterMp.Init();
		UITexture texture = spriteCharacterMp.gameObject.GetComponent<UITexture>();
		// The texture's current height is passed to Change as the size for the portrait.
		float size = texture.height;
		yield return StartCoroutine( spriteCharacterMp.Change( data, size));

		labelCharacterName.text = data.name;

		string[] buf1 = new string[]{ "\n" };
		// Splitting with None keeps empty lines and always yields at least one element, so
		// lines[0] exists even when the text is empty.
		string[] lines = convertedText.Split( buf1, StringSplitOptions.None );
		int lineIndex = 0;
		/** 次の描画メッセージデータ. */
		string buf = lines[lineIndex];

		// メッセージの行数分ループする
		foreach(UILabel it in labelTalkMessage)
		{
			it.text = buf;
			// Reading back processedText trims the label to the part it actually shows, and that
			// shown part is what the next step removes from buf.
			it.text = it.processedText;

			//描画された文章を消す
			if( buf != string.Empty )
			{
				// For example, buf "ABCDEF" with "ABCD" shown leaves "EF" for the next label.
				buf = buf.Replace( it.processedText, string.Empty );
			}

			//そろそろメッセージ画面の一行に入りきらなくなるから改行を促す
			//3行表示の仕様だから3行描いたら自動で次のレコードに映る
			if( buf == string.Empty && lineIndex + 1 < lines.Length )
			{
				lineIndex++;
				buf = lines[lineIndex];
			}
		}
	}

	/** 
	 * 開放処理.
	 */
	internal IEnumerator Release()
	{
		spriteCharacterMp.OnReturn();
		base.gameObject.SetActive(false);
		yield break;
	}

	/** 
	 * 表示.
	 */
	internal void Run()
	{
		// Animation index 3 is played as the idle loop.
		int IDLE = 3;
		spriteCharacterMp.SetVisible(true);
		spriteCharacterMp.PlayAnimation(IDLE, true);

		float delay = this.moveInDelaySec;
		this.tweenMessageWindow.OnMove( true, delay);
		this.tweenMpSprite.OnMove( true, delay);
	}
}
