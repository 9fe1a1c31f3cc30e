using System;

/// <summary>
/// ホームへの訪問者 (フレンド) の情報 (サーバから).
/// </summary>
[Serializable]
internal sealed class UserProfileSetDataVisitor : DataBasis
{
	internal UserProfileData user;
	internal int bond_point;
	internal UnixTimeForServer liked_at = new UnixTimeForServer();
	internal UnixTimeForServer companied_at = new UnixTimeForServer();
}
