// Written from its caller (CharacterMakeContent): the first step of character make, before the shape is chosen;
// it only leads on (no back), the step panel showing while it is the current step.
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
