using UnityEngine;

/// <summary>
/// レベルアップ前後の表示
/// </summary>
internal class MissionResultContentLevelBeforeAfter : MonoBehaviour
{
	[SerializeField]
	private UILabel labelBefore;

	[SerializeField]
	private UILabel labelAfter;

	[SerializeField]
	private UISprite spriteJobIcon;

	private enum State
	{
		None,
		FirstIn,
		ToDialog,
		Complete,
	}

	private State state = State.None;

	/// <summary>初期化 (非表示の状態へ)</summary>
	internal void Initialize()
	{
		state = State.None;
	}

	/// <summary>レベルの前後を設定する</summary>
	internal void SetupWithLevel(int beforeLevel, int afterLevel)
	{
		SetLevels(beforeLevel, afterLevel);
		if (spriteJobIcon != null)
		{
			spriteJobIcon.gameObject.SetActive(false);
		}
	}

	/// <summary>ジョブレベルの前後とジョブのアイコンを設定する</summary>
	internal void SetupWithJobLevel(int beforeJobLevel, int afterJobLevel, string jobIconName)
	{
		SetLevels(beforeJobLevel, afterJobLevel);
		if (spriteJobIcon != null)
		{
			spriteJobIcon.gameObject.SetActive(true);
			spriteJobIcon.spriteName = jobIconName;
		}
	}

	/// <summary>登場する</summary>
	internal void ReqFirstIn()
	{
		state = State.FirstIn;
	}

	/// <summary>ダイアログの位置へ移る</summary>
	internal void ReqToDialogObject()
	{
		if (state == State.FirstIn)
		{
			state = State.ToDialog;
		}
	}

	/// <summary>ダイアログの位置へ移り終えたか</summary>
	internal bool IsComplete()
	{
		if (state == State.ToDialog)
		{
			state = State.Complete;
		}
		return state == State.Complete;
	}

	private void SetLevels(int before, int after)
	{
		if (labelBefore != null)
		{
			labelBefore.text = before.ToString();
		}
		if (labelAfter != null)
		{
			labelAfter.text = after.ToString();
		}
	}
}
