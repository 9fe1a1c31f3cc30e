/*
 * Carries the options ItemBoxContent reads when it opens: the first sub-panel, whether and how the
 * right menu is shown, and an optional content to pop back to together with its finished callback.
 * Values are set only in the constructor and exposed read-only.
 */
using UnityEngine;

/// <summary>
/// ItemBoxコンテンツへのデータ送信用クラス.
/// </summary>
internal class ItemBoxContentDelivery
{
	private ItemBoxContent.SubScene reqMode = ItemBoxContent.SubScene.Equip;
	private bool isDispRightMenu = true;
	private RightMenu.BackType rightMenuBackType = RightMenu.BackType.Home;
	private IStandardContent popContent = null;
	private ContentFinishedCallback onPopFinished = null;
	
	
	internal ItemBoxContent.SubScene ReqMode
	{
		get
		{
			return reqMode;
		}
	}

	internal bool IsDispRightMenu
	{
		get
		{
			return isDispRightMenu;
		}
	}

	internal RightMenu.BackType RightMenuBackType
	{
		get
		{
			return rightMenuBackType;
		}
	}

	/// <summary>
	/// When non-null, ItemBoxContent returns by popping instead of changing to its back content,
	/// and it skips its record cache.
	/// </summary>
	internal IStandardContent PopContent
	{
		get
		{
			return popContent;
		}
	}
	
	internal ContentFinishedCallback OnPopFinished
	{
		get
		{
			return onPopFinished;
		}
	}

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	internal ItemBoxContentDelivery()
		: this( ItemBoxContent.SubScene.Equip, true, RightMenu.BackType.Home, null, null )
	{
	}
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	internal ItemBoxContentDelivery( ItemBoxContent.SubScene reqMode, bool isDispRightMenu, RightMenu.BackType rightMenuBackType, IStandardContent popContent, ContentFinishedCallback onPopFinished )
	{
		this.reqMode				= reqMode;
		this.isDispRightMenu		= isDispRightMenu;
		this.rightMenuBackType		= rightMenuBackType;
		this.popContent				= popContent;
		this.onPopFinished			= onPopFinished;
	}
}
