using UnityEngine;

/// <summary>
/// コンテンツ内の全ラベル・スプライトの設定.
/// <para>Written from its callers (HomeAdditionalContent, EvlatroMenuAdditionalContent, QuestList/MissionResult
/// contents, MapObjectSetter, MenuUtility): sits on a content's root and, when asked, runs every UILabelSetter
/// and UISpriteSetter below that root, or below a given object (records added after the content started).</para>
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
