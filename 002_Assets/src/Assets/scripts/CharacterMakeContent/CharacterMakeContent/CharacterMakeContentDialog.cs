/*
 * Message dialog for character creation: ShowMessage sets a localized text, activates the dialog
 * and tweens it in, a return tap tweens it out, and once out it deactivates and sends the
 * configured method name to the receiver. A moving flag, raised at each tween start and cleared at
 * each end, makes taps during a tween do nothing.
 */
using UnityEngine;

public class CharacterMakeContentDialog : MonoBehaviour
{
	/// <summary>
	/// テキスト
	/// </summary>
    [SerializeField]
    private UILabelSetter _messageLabel = null;

	/// <summary>
	/// 完了通知を受け取る先
	/// </summary>
	[SerializeField]
	private GameObject _receiver=null;

	/// <summary>
	/// 完了通知を受け取る先の関数名
	/// </summary>
	[SerializeField]
	private string _onCloseDialog=null;

	/// <summary>
	/// アニメーション処理
	/// </summary>
	[SerializeField]
	private MenuTween _menuTween = null;

	/// <summary>
	/// アニメーション中
	/// </summary>
    private bool _isMoving = false;

	/// <summary>
	/// アニメーション中
	/// </summary>
	internal bool isMoving
	{
		get { return _isMoving; }
	}

	/// <summary>
	/// 起動時処理
	/// </summary>
	private void Awake()
	{
	}
	
	private void Start()
	{
	}

	/// <summary>
	/// 呼び出し元からメッセージを表示
	/// </summary>
	/// <param name="textId">テキストID</param>
	internal void ShowMessage(string textId)
	{
		_isMoving = true;
		UILabel lb = _messageLabel.gameObject.GetComponent<UILabel>();
		lb.text = MenuUtility.GetText(textId);
        Utility.SetActiveWithChildren(gameObject, true);
		_menuTween.ReqDispIn();
	}

	internal void OnTapReturn(SimpleOnClickCall obj)
	{
		// Ignored while a tween is running, so a double tap closes only once.
		if (_isMoving)
		{
			return;
		}
		_isMoving = true;
		_menuTween.ReqDispOut();
	}
    
    void OnCompleteDispIn(GameObject obj)
    {
        _isMoving = false;
    }
    
    void OnCompleteDispOut(GameObject obj)
    {
        _isMoving = false;
        Utility.SetActiveWithChildren(gameObject, false);
        // SendMessage calls the method named by _onCloseDialog on the receiver; without a
        // receiver, closing just hides the dialog.
        if (_receiver != null) _receiver.SendMessage(_onCloseDialog);
    }

	/// <summary>
	/// 廃棄
	/// </summary>
	private void OnDestroy()
	{
		_receiver = null;
	}
}
