using UnityEngine;

//=============================
// #nullable tweak begin
#pragma warning disable 109
// #nullable tweak end
//-----------------------------

/// <summary>
/// キャラクター作成武器カテゴリを設定する
/// </summary>
public class CharacterMakeContentWeaponType : MonoBehaviour 
{
	/// <summary>武器種別.</summary>
	[SerializeField]
	WeaponCategory _weaponType = WeaponCategory.Sword;

	/// <summary>
	/// 武器種別
	/// </summary>
	/// <value>The type of the weapon.</value>
	internal WeaponCategory weaponType 
	{
		// Sword when the inspector sets nothing. OnTapWeaponType reads it from the tapped button.
		get { return _weaponType; }
	}
}
