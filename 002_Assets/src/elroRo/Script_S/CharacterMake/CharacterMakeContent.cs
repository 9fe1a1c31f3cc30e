/*
 * Holds data handed to character making: a struct of chosen appearance values, and a delivery
 * object carrying whether this is the first run, an item id, the caller type, and the content plus
 * callback used to return.
 */
using UnityEngine;

/// <summary>
/// キャラクターメイクの変更情報.
/// </summary>
internal struct	CharacterMakeInfo {
	internal int	hairStyle;
	internal int	hairColor;
	internal int	face;
	internal int	skin;
	internal int	voice;
	
	internal Sex	sex{	get;	set;	}
	internal WeaponCategory	weapon{	get;	set;	}
}
internal class CharacterMakeContentDelivery {
	/// <summary>
	/// The initializer runs before every constructor, so true survives only in constructors that do
	/// not assign isFirst.
	/// </summary>
	internal bool isFirst = true;
	internal int itemId;
	internal CharacterMakeDeliveryType fromType;
	internal IStandardContent popContent;
	internal ContentFinishedCallback onPopFinished;
	private CharacterMakeContentDelivery( bool isFirst) { this.isFirst = isFirst; }
	private CharacterMakeContentDelivery( int itemId) { this.itemId = itemId; }
	private CharacterMakeContentDelivery(IStandardContent popContent){this.popContent = popContent;}
	internal CharacterMakeContentDelivery( bool isFirst, int itemId, CharacterMakeDeliveryType fromType,IStandardContent popContent,ContentFinishedCallback onPopFinished) {
		this.isFirst = isFirst;
		this.itemId = itemId;
		this.fromType = fromType;
		this.popContent = popContent;
		this.onPopFinished = onPopFinished;
	}
	/// <summary>
	/// The two factories differ only in isFirst; itemId stays 0, fromType at its default,
	/// popContent and onPopFinished null.
	/// </summary>
	internal static CharacterMakeContentDelivery CreateDefault() { return new CharacterMakeContentDelivery(false); }
	internal static CharacterMakeContentDelivery CreateFirst() { return new CharacterMakeContentDelivery(true); }
	internal ContentFinishedCallback OnPopFinished { get { return onPopFinished; } }
	/// <summary>呼び出し元</summary>
	internal static class FROM_TYPE { internal const CharacterMakeDeliveryType myprofile = CharacterMakeDeliveryType.MyProfile; }
}
