/// <summary>
/// ダブル連射（パッシブ解放効果）
/// </summary>
internal class AbilityEffect_2302 : AbilityEffect_ProcessPlayerWeaponContGunAttack
{
    /// <summary>
    /// Fills the base class settings: one attack, one additionalShopNumForEachAttack entry of 1,
    /// and two animations.
    /// </summary>
    protected override void Setup()
    {
        attackCount = 1;
        additionalShopNumForEachAttack.Add(1);

        // ダブル
        AnimationIdList.Clear();
        // Clear runs first, so only these two animations remain in the list.
        AnimationIdList.Add(PlayerCharacterOnMission.Animation.Gun_DoubleAttack_1);      // うち下ろし
        AnimationIdList.Add(PlayerCharacterOnMission.Animation.Gun_DoubleAttack_2);      // お尻を突き出す
    }
}
