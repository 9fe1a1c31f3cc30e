/*
 * Fetches the discount item list. The DiscountItemsArray property gives callers a new list with
 * null entries removed, and it is empty when there is no response or no array. The error predicate
 * always returns false.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 割引リスト.
/// </summary>
[Serializable]
internal sealed class MessageShopGetDiscountItemList : MenuMessageBase
{
	internal MessageShopGetDiscountItemList( Message.FinishedCallback onFinished ) : base( new MenuMessageBase.DelegateIsErrorSupport( MessageShopGetDiscountItemList.IsErrorSupport ), onFinished )
	{
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/shop/get_discount_item_list";

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<DiscountShopData> discount_items_array;				// 割引アイテムの情報
	}
	#endregion SERVER RESPONSE

	/// <summary>
	/// MessageRecieveData.discount_items_array取得
	/// </summary>
	internal List<DiscountShopData> DiscountItemsArray
	{
		// Builds a new list on each read. Changes to the returned list do not reach RecieveData.
		get{
			MessageShopGetDiscountItemList.MessageRecieveData recieveData = RecieveData as MessageRecieveData;
			
			List<DiscountShopData> array = new List<DiscountShopData>();
			
			// A missing response or a null array returns an empty list, never null. For example, a
			// response of [a, null, b] yields [a, b].
			if( recieveData != null )
			{
				array = new List<DiscountShopData>();
				
				if( recieveData.discount_items_array != null )
				{
					foreach( DiscountShopData discount_data in recieveData.discount_items_array  )
					{
						if( discount_data != null )
						{
							array.Add( discount_data );
						}
					}
				}
			}
			return array;
		}
	}

	/// <summary>
	/// Always returns false, so no result code gets special handling for this request.
	/// </summary>
	private static bool IsErrorSupport( MessageResultCode resultCode )
	{
		Debug.WriteLine( "MessageShopGetDiscountItemList.IsErrorSupport() S resultCode:" + resultCode );

		bool ret = false;

		Debug.WriteLine( "MessageShopGetDiscountItemList.IsErrorSupport() E Ret:" + ret );

		return ret;
	}
}
