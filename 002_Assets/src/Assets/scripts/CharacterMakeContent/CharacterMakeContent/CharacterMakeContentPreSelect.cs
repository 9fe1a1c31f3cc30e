using System.Collections;

internal sealed class CharacterMakeContentPreSelect : CharacterMakeContentStepBase
{
	internal override bool IsEnabledBack()
	{
		return false;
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
		rootContent.SetChangeStepValidation(true);
		yield break;
	}
}
