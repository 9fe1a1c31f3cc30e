/// <summary>
/// トリプル連射（パッシブ解放効果）
/// </summary>
internal class AbilityEffect_2303 : AbilityEffect_ProcessPlayerWeaponContGunAttack
{
    /// <summary>
    /// Fills the base class settings: one attack, one additionalShopNumForEachAttack entry of 2,
    /// and two animations.
    /// </summary>
    protected override void Setup()
    {
        attackCount = 1;
        additionalShopNumForEachAttack.Add(2);

        // トリプル
        AnimationIdList.Clear();
        // Clear runs first, so only these two animations remain in the list.
        AnimationIdList.Add(PlayerCharacterOnMission.Animation.Gun_TripleAttack_1);      // なぎ払い
        AnimationIdList.Add(PlayerCharacterOnMission.Animation.Gun_TripleAttack_2);      // 下から撃ち上げ
    }
}
