using UnityEngine;

internal sealed class AdventurePanelDialog : MonoBehaviour
{
	[SerializeField]
	UILabel mLabel = null;

	internal UILabel label { get { return mLabel; } }

	internal void open(string textId, object[] args)
	{
		string format = TextDatabase.Change(textId.ToUpper());
		label.text = (args != null && args.Length > 0) ? string.Format(format, args) : format;
		gameObject.SetActive(true);
	}

	/// <summary>閉じるボタン.</summary>
	void OnClose()
	{
		gameObject.SetActive(false);
		AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
	}
}
