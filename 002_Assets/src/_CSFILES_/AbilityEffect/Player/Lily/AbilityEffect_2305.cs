/// <summary>
/// ペンタアタック（パッシブ解放効果）
/// </summary>
internal class AbilityEffect_2305 : AbilityEffect_ProcessPlayerWeaponContGunAttack
{
    /// <summary>
    /// Fills the base class settings: one attack, one additionalShopNumForEachAttack entry of 4,
    /// and two animations.
    /// </summary>
    protected override void Setup()
    {
        attackCount = 1;
        additionalShopNumForEachAttack.Add(4);

        // ペンタ
        AnimationIdList.Clear();
        // Clear runs first, so only these two animations remain in the list.
        AnimationIdList.Add(PlayerCharacterOnMission.Animation.Gun_PentaAttack_1);      // 斜め切り上げ
        AnimationIdList.Add(PlayerCharacterOnMission.Animation.Gun_PentaAttack_2);      // 上から突き刺し
    }
}
