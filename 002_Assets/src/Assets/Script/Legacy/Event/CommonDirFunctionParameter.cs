// Written from its caller (AdventureManager): the parameter the Evlatro menu was opened with, kept so that the
// menu can be resumed after an adventure (its BGM).
using UnityEngine;

internal sealed class CommonDirFunctionParameter : MonoBehaviour
{
	[SerializeField]
	internal string bgmName = string.Empty;
}
