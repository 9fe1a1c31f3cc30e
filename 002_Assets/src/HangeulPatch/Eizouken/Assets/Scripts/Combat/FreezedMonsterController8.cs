/// <summary>
/// An enemy that never auto-attacks and plays its own cue before the shared damage and death
/// handling.
/// </summary>
internal class m_coeurl_nora1 : EnemyCommonData
{
	internal override void Damaged()
	{
		SoundUtility.PlaySE(gameObject, "COMBAT_E_QUEAL_DMG_1");
		base.Damaged();
	}

	internal override void AutoAttacking()
	{
	}

	internal override void Die()
	{
		SoundUtility.PlaySE(gameObject, "COMBAT_E_QUEAL_DIE_1");
		base.Die();
	}
}
