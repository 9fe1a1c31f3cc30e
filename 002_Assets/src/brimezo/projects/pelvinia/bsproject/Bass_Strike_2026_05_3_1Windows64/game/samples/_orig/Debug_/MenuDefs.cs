// Game class MenuDefs (missing from the first commit), written from its callers: the amount input dialog waits a
// frame with `yield return MenuDefs.EndOfFrame;`.
using UnityEngine;

internal static class MenuDefs
{
	/// <summary>フレームの終わりまで待つ</summary>
	internal static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();
}
