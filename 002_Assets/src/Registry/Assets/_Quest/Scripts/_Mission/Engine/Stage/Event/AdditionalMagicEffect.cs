/*
 * Plain component holding an element ID, debuff type, ratio, intensity and duration for other code
 * to read.
 */
using UnityEngine;

class AdditionalMagicEffect : MonoBehaviour
{
	internal int				elementID;
	internal BattleDebuffType	debuffType;
	internal int				ratio;
	internal int				intensity;
	internal float				duration;
}
