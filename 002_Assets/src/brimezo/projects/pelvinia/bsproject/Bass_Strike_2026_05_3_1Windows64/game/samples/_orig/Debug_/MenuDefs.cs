using UnityEngine;

internal static class MenuDefs
{
	/// <summary>フレームの終わりまで待つ</summary>
	internal static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();
}
