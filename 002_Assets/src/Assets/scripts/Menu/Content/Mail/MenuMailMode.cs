/// <summary>
/// メールの表示モード: MenuMailDialog が記録 (MenuRecordMail) のモードと比べます.
/// </summary>
internal static class MenuMailMode
{
	internal static class TYPE
	{
		/// <summary>リアクション分岐を設定しないで送ったメール (送付の記録).</summary>
		internal const MenuRecordMail.Mode NONE_SEND = MenuRecordMail.Mode.Send;
	}
}
