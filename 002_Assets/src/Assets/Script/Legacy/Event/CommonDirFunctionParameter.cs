using UnityEngine;

internal sealed class CommonDirFunctionParameter : MonoBehaviour
{
	[SerializeField]
	internal string bgmName = string.Empty;
}
