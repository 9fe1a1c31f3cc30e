/*
 * Stores on a button the DialogButtonId name that ApplicationDialog reads when the button is
 * clicked.
 */
using UnityEngine;

/// <summary>
/// ダイアログ結果保持コンポーネント。
/// </summary>
internal sealed class DialogResultHolder : MonoBehaviour
{
	[PopupAttribute(typeof(DialogButtonId))]
	[SerializeField]
	internal string result = DialogButtonId.Ok.ToString();
}
