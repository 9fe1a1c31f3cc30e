/// <summary>
/// キャラクター作成のデータが使う変換 (性別→モデル、クラス→マントの色)
/// </summary>
internal static class CharMakeExtensions
{
	/// <summary>性別のアバターのモデル</summary>
	internal static AvatarModelType GetAvatarModelType(this Sex sex)
	{
		return sex == Sex.Woman ? AvatarModelType.Girl : AvatarModelType.Boy;
	}

	/// <summary>クラスのマントの色 (Class0 は 13 番)</summary>
	internal static MantleColor GetMantleColor(this SchoolClass schoolClass)
	{
		return (MantleColor)System.Enum.Parse(typeof(MantleColor), schoolClass.ToString());
	}
}
