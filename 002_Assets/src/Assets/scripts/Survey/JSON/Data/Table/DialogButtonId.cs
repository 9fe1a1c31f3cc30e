/// <summary>
/// Dialog button results. Cancel is 0, so an unset value reads as Cancel.
/// </summary>
[System.Reflection.ObfuscationAttribute(Exclude = true)]
internal enum DialogButtonId
{
	Cancel = 0,
	Ok = 1,
	Yes = 2,
	No = 3
}
