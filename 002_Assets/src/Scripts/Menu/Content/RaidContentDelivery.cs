internal sealed class RaidContentDelivery
{
	internal enum Mode
	{
		/// <summary>作戦室 (通常の入口)</summary>
		MeetingRoom,
		/// <summary>作戦室で難易度を選んでいる途中</summary>
		PerationsRoomSelectingDifficulty,
		/// <summary>フレンド選択へ戻る (編成から戻ったとき)</summary>
		Friend,
	}

	internal readonly Mode mode;

	internal RaidContentDelivery(Mode mode)
	{
		this.mode = mode;
	}

	internal static RaidContentDelivery CreateDefault()
	{
		return new RaidContentDelivery(Mode.MeetingRoom);
	}
}
