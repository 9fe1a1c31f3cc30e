using System.Collections;
using UnityEngine;

internal sealed class CharacterMakeContentInputName : CharacterMakeContentStepBase
{
	[SerializeField]
	UIInput mInput = null;

	/// <summary>入力された名前.</summary>
	internal string inputName
	{
		get { return mInput == null || mInput.value == null ? string.Empty : mInput.value.Trim(); }
	}

	/// <summary>確認画面に出す名前.</summary>
	internal string GetUserName()
	{
		return inputName;
	}

	internal override bool IsEnabledBack()
	{
		return true;
	}

	internal override bool IsEnabledNext()
	{
		return true;
	}

	internal override IEnumerator MoveIn()
	{
		gameObject.SetActive(true);
		yield break;
	}

	internal override IEnumerator MoveOut()
	{
		yield break;
	}

	internal override IEnumerator ChangeStepValidation()
	{
		if (string.IsNullOrEmpty(inputName))
		{
			ShowDialog("C_MENU_CHRMAKE_NAME_EMPTY");
			rootContent.SetChangeStepValidation(false);
		}
		else
		{
			rootContent.SetChangeStepValidation(true);
		}
		yield break;
	}
}
