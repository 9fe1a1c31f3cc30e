/*
 * Four auto abilities that each add a new Ability component to the same object with a fixed
 * abilityID. Each copies DURATION and INTENSITY from its own ability and registers the new
 * component as the AbilityController's limitBreakAbility before the base start runs. The four
 * classes differ only in the ID they set.
 */
using UnityEngine;

class AutoAbility_6301 : AutoAbility {
	protected override void StartAutoAbility ()
	{
		AbilityController com = GetComponent<AbilityController>();
		
		Ability ability = gameObject.AddComponent<Ability>();
		ability.abilityID = 2;
		ability.DURATION = theAbility.DURATION;
		ability.INTENSITY = theAbility.INTENSITY;
		
		// The assignment replaces any limitBreakAbility set earlier, so when several of these run
		// on one object the last one started is the one kept.
		com.limitBreakAbility = ability;
		
		base.StartAutoAbility();
	}
}

class AutoAbility_6302 : AutoAbility {
	protected override void StartAutoAbility ()
	{
		AbilityController com = GetComponent<AbilityController>();
		Ability ability = gameObject.AddComponent<Ability>();
		ability.abilityID = 3;
		ability.DURATION = theAbility.DURATION;
		ability.INTENSITY = theAbility.INTENSITY;
		com.limitBreakAbility = ability;
		base.StartAutoAbility();
	}
}

class AutoAbility_6303 : AutoAbility {
	protected override void StartAutoAbility ()
	{
		AbilityController com = GetComponent<AbilityController>();
		Ability ability = gameObject.AddComponent<Ability>();
		ability.abilityID = 4;
		ability.DURATION = theAbility.DURATION;
		ability.INTENSITY = theAbility.INTENSITY;
		com.limitBreakAbility = ability;
		base.StartAutoAbility();
	}
}

class AutoAbility_6304 : AutoAbility {
	protected override void StartAutoAbility ()
	{
		AbilityController com = GetComponent<AbilityController>();
		
		Ability ability = gameObject.AddComponent<Ability>();
		ability.abilityID = 5;
		ability.DURATION = theAbility.DURATION;
		ability.INTENSITY = theAbility.INTENSITY;
		
		com.limitBreakAbility = ability;
		
		base.StartAutoAbility();
	}
}
