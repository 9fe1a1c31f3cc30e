using System;

/// <summary>
/// ホームへの訪問者 (フレンド) の情報 (サーバから).
/// <para>Written from its callers: MessageHomeGetHomeInfo / MessageHomeAcceptVisit (visitors, waiting_visitors),
/// MessageGuildGetState (members); HomeContent shows each visitor's avatar (user, bond_point) and a message when
/// it liked or went on a mission with the player lately (liked_at, companied_at); the friend visit dialog lists
/// them.</para>
/// </summary>
[Serializable]
internal sealed class UserProfileSetDataVisitor : DataBasis
{
	internal UserProfileData user;
	internal int bond_point;
	internal UnixTimeForServer liked_at = new UnixTimeForServer();
	internal UnixTimeForServer companied_at = new UnixTimeForServer();
}
