using System;
using System.Reflection;

/// <summary>
/// ギルドへアイテム寄贈をします
/// </summary>
[Serializable]
sealed class MessageGuildSupplyToGuild : MessageGuild
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/supply_to_guild";


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="item_id">寄贈するアイテムのID</param>
	/// <param name="count">消費する個数</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildSupplyToGuild(int item_id, int count,
										FinishedCallback onFinished)
		: base(onFinished)
	{
		// Count is the number of items consumed. It is passed through unchanged with no range
		// check.
		messageSendData			= new MessageSendData()
		{
			item_id		= item_id,
			count		= count,
		};
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
		// Both item stacks are merged into owned data, and the user record is replaced whole. The
		// guild and user_guild fields are not copied to GameManager here.
		var recieveData				= this.recieveData as MessageRecieveData;
		GameManager.UpdateOwnedData( recieveData.user_consumable_item_stack );
		GameManager.UpdateOwnedData( recieveData.user_material_item_stack );
		GameManager.UserData.Value	= recieveData.user;

	}


	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int		item_id;
		internal int		count;
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		/// <summary>
		/// This is read only by callers through the message. ReflectedGame ignores it.
		/// </summary>
		internal GuildData		guild;
		internal UserData		user;
		internal GuildMemberData	user_guild;
		internal OwnedConsumableItemData		user_consumable_item_stack;
		internal OwnedMaterialItemData			user_material_item_stack;
	}
}
