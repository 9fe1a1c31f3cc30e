/*
 * Plays a gacha and applies the result to the user's owned data. The send data carries the gacha
 * id, item id, current count, play count and multi-play flag. When the server answers
 * GACHA_NOT_ACCEPTED, the finish hook rewrites the result as success before the base hook runs,
 * and sets IsDisplayTermError. ReflectedGame then returns early, so neither the owned data nor the
 * user record changes, and callers can check the flag. Otherwise ReflectedGame replaces each owned
 * item category and the user record from the reply.
 */
using System.Collections.Generic;
using System.Reflection;

// ガチャを実行する
[System.Serializable]
sealed class MessageGachaPlayGacha : MenuMessageBase
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/gacha/play_gachas";

	internal MessageGachaPlayGacha(int gacha_id, int item_id, int current_num, int play_num, bool is_multi_play, FinishedCallback onFinished)
			: base((resultCode) => IsErrorSupport(resultCode), onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.gacha_id = gacha_id;
		sendData.item_id = item_id;
		sendData.current_num = current_num;
		sendData.play_num = play_num;
		sendData.is_multi_play = is_multi_play;
		this.SendData = sendData;
	}

	// 指定して良いエラーか判定
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageGachaPlayGacha.IsErrorSupport() S resultCode:" + resultCode);

		bool ret = false;

		// Only GACHA_NOT_ACCEPTED returns true; every other code returns false.
		switch (resultCode)
		{
			case MessageResultCode.GACHA_NOT_ACCEPTED:							// 610.		既に終了したガチャです

				ret = true;
				break;
		}

		Debug.Log("MessageGachaPlayGacha.IsErrorSupport() E Ret:" + ret);
		return ret;
	}

	/// <summary>
	/// The rewrite must happen before the base call. Changing success and resultCode by ref makes
	/// the base hook take its normal success path. Only a failure with exactly this code is
	/// converted; any other failure passes through unchanged.
	/// </summary>
	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data)
	{
		// エラーでも正常フローで進める
		if (!success && resultCode == MessageResultCode.GACHA_NOT_ACCEPTED)
		{
			success = true;
			resultCode = MessageResultCode.Success;

			this.IsDisplayTermError = true;
		}

		bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		return ret;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
		// エラー無視の時はオーナーデータの更新を行わない
		if (this.IsDisplayTermError) return;

		// The owned lists are updated one category at a time, and the user record is replaced
		// after all of them.
		MessageRecieveData recvData = this.RecieveData as MessageRecieveData;

		// オーナーデータの更新
		GameManager.UpdateOwnedDatas(recvData.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(recvData.user_equippable_items);
		GameManager.UpdateOwnedDatas(recvData.user_figure_items);
		GameManager.UpdateOwnedDatas(recvData.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(recvData.user_item_synth_recipes);
		GameManager.UpdateOwnedDatas(recvData.user_abilities);
		GameManager.UpdateOwnedDatas(recvData.user_house_items);
		
		// ユーザーデータの更新
		GameManager.UserData.Value = recvData.user;
	}

	// 受けとったデータ
	internal MessageRecieveData GetRecieveData()
	{
		return this.RecieveData as MessageRecieveData;
	}

	/// <summary>
	/// Set only by the finish hook when GACHA_NOT_ACCEPTED is converted to success. It is never
	/// reset in this class, so once set it stays true for this message object.
	/// </summary>
	internal bool IsDisplayTermError
	{
		get;
		private set;
	}

	internal void debug()
	{
	}

	// 送信データ
	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int gacha_id = 0;
		internal int item_id = 0;
		internal int current_num = 0;
		internal bool is_multi_play = false;
		internal int play_num = 1;
	}

	// 受けとったデータ
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<int> gacha_item_set_ids;
		internal UserData user;                                 // ユーザーデータ
		internal int class_point;                               // クラスポイント
		internal int job_lv;									// 職業レベル
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;     // 更新後の消費アイテム一覧
		internal List<OwnedEquippableItemData> user_equippable_items;       	// 更新後の装備アイテム一覧
		internal List<OwnedFigureItemData> user_figure_items;                   // 更新後のフィギュアアイテム一覧
		internal List<OwnedMaterialItemData> user_material_item_stacks;       	// 更新後の素材アイテム一覧
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;        // 更新後のレシピアイテム一覧
		internal List<OwnedAbilityData> user_abilities;                         // 更新後の特性データ一覧
		internal List<OwnedHouseItemData> user_house_items;                     // 更新後のルームアイテム一覧
		internal List<GachaInfo> friend_counts;                                 // フレンドガチャ挑戦回数
		internal List<GachaInfo> crystal_counts;                                // クリスタルガチャ挑戦回数

		internal int consumed_item_id;											// クリスタルガチャで消費したアイテムId
		internal int consumed_num;												// クリスタルガチャで消費したアイテム数
	}
}
