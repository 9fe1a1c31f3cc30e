/*
 * Plays a touch or release sound on press, and sends each horizontal drag step of at least 4 units
 * to the assigned behaviour as MenuDrag.
 */
using UnityEngine;

public class CharacterMakeDrag : MonoBehaviour
{
	// Inspector参照用フィールド
	[SerializeField]
	private MonoBehaviour _sendContent = null;
	
	private void Start()
	{
		
	}
	
	private void Update()
	{
		
	}
	
	/// ボタンのプレス処理（サウンド再生用）
	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			SoundUtility.PlaySE("MENU_SYSTEM_SCROLL_TOUCH");
		}
		else
		{
			SoundUtility.PlaySE("MENU_SYSTEM_SCROLL_RELEASE");
		}
	}
	
	/// ドラッグ中に呼ばれる
	private void OnDrag(Vector2 delta)
	{
		// The sign is kept, so -5 is sent as -5 while 3.9 is dropped.
		if (Mathf.Abs(delta.x) >= 4f)
		{
			_sendContent.SendMessage("MenuDrag", delta.x);
		}
	}
}
