using UnityEngine;

/// <summary>
/// 麻痺：行動のたびに Intensity% の確率で一時的に行動不能になる
/// </summary>
internal class Paralyze : Debuff
{
	/// <summary> 一時的な行動不能の時間（秒） </summary>
	internal const float TEMPORARILY_PARALYZE_TIME = 1.0f;

	/// <summary> 抽選の間隔（秒）：AIが抽選なしで問い合わせたときに使う </summary>
	internal const float LOTTERY_INTERVAL = 1.0f;

	/// <summary> 一時的な行動不能の回数 </summary>
	internal int temporarilyParalyzeCount;

	private bool lotteryHit;
	private float lotteryTimer;
	private float paralyzeTimer;

	protected override void OnAttach()
	{
		lotteryHit = false;
		lotteryTimer = 0f;
		paralyzeTimer = 0f;
		temporarilyParalyzeCount = 0;
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (paralyzeTimer > 0f)
		{
			paralyzeTimer -= deltaTime;
			return;
		}
		lotteryTimer += deltaTime;
		if (lotteryTimer >= LOTTERY_INTERVAL)
		{
			lotteryTimer -= LOTTERY_INTERVAL;
			lotteryHit = Lottery();
		}
	}

	/// <summary>
	/// 今、一時的に行動不能になるか。lottery=true ならその場で Intensity% の抽選をする
	/// </summary>
	internal bool IsTemporarilyParalyze(bool lottery = false)
	{
		if (!IsEnable || paralyzeTimer > 0f)
		{
			return false;
		}
		if (lottery)
		{
			lotteryHit = Lottery();
		}
		return lotteryHit;
	}

	/// <summary>
	/// 一時的に行動不能にする
	/// </summary>
	internal void TemporarilyParalyze()
	{
		lotteryHit = false;
		lotteryTimer = 0f;
		paralyzeTimer = TEMPORARILY_PARALYZE_TIME;
		temporarilyParalyzeCount++;
	}

	/// <summary> 行動不能中か </summary>
	internal bool IsParalyzing
	{
		get { return paralyzeTimer > 0f; }
	}

	private bool Lottery()
	{
		return Random.Range(0, 100) < Intensity;
	}
}
