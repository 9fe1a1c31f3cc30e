using System.Collections;
using UnityEngine;

internal sealed class CharacterMakeContentMenu : MonoBehaviour
{
	[SerializeField]
	GameObject mNextButton = null;

	[SerializeField]
	GameObject mBackButton = null;

	[SerializeField]
	UISprite mNextButtonSprite = null;

	[SerializeField]
	GameObject mNextButtonEffect = null;

	[SerializeField]
	float mMoveTime = 0.3f;

	internal CharacterMakeContent rootContent;

	bool isLocked;

	/// <summary>ボタンが動いているか.</summary>
	internal bool isMoving { get; private set; }

	/// <summary>次へボタンが示すステップ番号.</summary>
	internal int nextButtonNo { get; private set; }

	internal void SetNextButton(int no)
	{
		nextButtonNo = no;
		if (mNextButtonSprite != null)
		{
			mNextButtonSprite.spriteName = "btn_next_" + no.ToString("00");
		}
	}

	internal void SetNextButtonEffect(bool isEnabled)
	{
		if (mNextButtonEffect != null)
		{
			mNextButtonEffect.SetActive(isEnabled);
		}
	}

	internal void LockNextBackButton()
	{
		isLocked = true;
	}

	internal void UnlockNextBackButton()
	{
		isLocked = false;
	}

	/// <summary>ボタンを出し入れする (出すものだけ表示).</summary>
	internal void MoveButtons(bool isEnabledBack, bool isEnabledNext)
	{
		StartCoroutine(OnMoveButtons(isEnabledBack, isEnabledNext));
	}

	IEnumerator OnMoveButtons(bool isEnabledBack, bool isEnabledNext)
	{
		isMoving = true;
		yield return new WaitForSeconds(mMoveTime);
		if (mBackButton != null)
		{
			mBackButton.SetActive(isEnabledBack);
		}
		if (mNextButton != null)
		{
			mNextButton.SetActive(isEnabledNext);
		}
		isMoving = false;
	}

	/// <summary>次へボタン.</summary>
	void OnNext()
	{
		if (!isLocked && !isMoving && rootContent != null)
		{
			rootContent.SendMessage("OnNextStep");
		}
	}

	/// <summary>戻るボタン.</summary>
	void OnBack()
	{
		if (!isLocked && !isMoving && rootContent != null)
		{
			rootContent.SendMessage("OnBackStep");
		}
	}
}
