// ----------------------------------------
// ガチャ画面 受け渡しデータ
// ----------------------------------------
internal class GachaContentDelivery
{
	internal enum Mode
	{
		FirstGacha,//初回無料ガチャ
		CrystalGacha,//通常ガチャ
		EventGacha,//イベントガチャ
	}
	/// <summary>
	/// Starts as FirstGacha, but both constructors overwrite it.
	/// </summary>
	internal Mode mode = Mode.FirstGacha;

	/// <summary>
	/// ガチャの説明画面 表示側の設定
	/// </summary>
	internal IStandardContent popContent;
	internal ContentFinishedCallback onPopFinished;

	/// <summary>
	/// 1体確定ガチャ画面 戻り先用
	/// </summary>
	internal System.Type returnContent;
	internal object returnDelivery;

	/// <summary>
	/// Used when the one-guaranteed-unit gacha screen needs a place to return to. popContent and
	/// onPopFinished stay null.
	/// </summary>
	internal GachaContentDelivery(Mode mode, System.Type returnContent, object returnDelivery)
	{
		this.mode = mode;
		this.returnContent = returnContent;
		this.returnDelivery = returnDelivery;
	}

	/// <summary>
	/// Used when the gacha explanation screen is shown. returnContent and returnDelivery stay null.
	/// </summary>
	internal GachaContentDelivery(Mode mode, IStandardContent popContent, ContentFinishedCallback onPopFinished)
	{
		this.mode = mode;
		this.popContent = popContent;
		this.onPopFinished = onPopFinished;
	}

	internal static GachaContentDelivery CreateDefault()
	{
		// The (System.Type) cast selects the return-content constructor, since a bare null would
		// match both overloads.
		return new GachaContentDelivery(Mode.CrystalGacha,(System.Type)null,null);
	}

	internal static GachaContentDelivery CreateFirst()
	{
		return new GachaContentDelivery(Mode.FirstGacha,(System.Type)null,null);
	}
}
