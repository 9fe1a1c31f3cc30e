using System;

internal static class AnimatorUtility
{
	const string FORCED_PLAY = "ForcedPlay";

	internal static bool Play<T>(IAnimator self, T id, string name, T[] before) where T : struct, IConvertible
	{
		if (self.animator == null)
		{
			return false;
		}
		bool allowed = before == null || before.Length == 0 || Array.Exists(before, value =>
			value.ToString() == FORCED_PLAY || value.ToInt32(null) == self.animationID);
		if (!allowed)
		{
			return false;
		}
		self.animator.Play(name);
		return true;
	}
}
