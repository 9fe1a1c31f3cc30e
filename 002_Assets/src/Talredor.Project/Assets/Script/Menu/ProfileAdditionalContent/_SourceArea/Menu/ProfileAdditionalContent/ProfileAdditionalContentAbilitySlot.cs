using UnityEngine;

internal sealed class ProfileAdditionalContentAbilitySlot : MonoBehaviour
{
	[SerializeField]
	internal UISprite spriteChar;

	private readonly string SpriteName = "MissionAbilitySlotType";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	internal void Setup(AbilitySlotType slotType)
	{
		// The sprite name is SpriteName followed directly by the slot type's GetName() result,
		// with no separator.
		this.spriteChar.spriteName =  SpriteName + slotType.GetName ();
	}
} // ProfileAdditionalContentAbilitySlot
