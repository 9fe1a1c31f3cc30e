/*
 * Holds serialized Shader references and destroys its own GameObject on its first Start.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

internal sealed class ShaderHolder : MonoBehaviour
{
	[SerializeField]
	internal Shader[] shaders;

	[SuppressMessage("CodeQuality", "IDE0051", Justification = "MonoBehaviour 呼び出し")]
	private void Start()
	{
		Destroy(this.gameObject);
	}
}
