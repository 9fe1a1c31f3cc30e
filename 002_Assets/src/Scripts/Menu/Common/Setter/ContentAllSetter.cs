using UnityEngine;

/// <summary>
/// コンテンツ内の全ラベル・スプライトの設定.
/// </summary>
internal class ContentAllSetter : MonoBehaviour
{
	/// <summary>
	/// このコンテンツ以下を設定する.
	/// </summary>
	/// <param name="includeInactive">非アクティブなオブジェクトも設定するか</param>
	internal void Setup(bool includeInactive)
	{
		Setup(gameObject, includeInactive);
	}

	/// <summary>
	/// 指定オブジェクト以下を設定する (非アクティブなものも含む).
	/// </summary>
	internal void Setup(GameObject root)
	{
		Setup(root, true);
	}

	private void Setup(GameObject root, bool includeInactive)
	{
		if (root == null)
		{
			return;
		}
		foreach (UILabelSetter labelSetter in root.GetComponentsInChildren<UILabelSetter>(includeInactive))
		{
			labelSetter.Setup();
		}
		foreach (UISpriteSetter spriteSetter in root.GetComponentsInChildren<UISpriteSetter>(includeInactive))
		{
			spriteSetter.Setup();
		}
	}
}
