/// <summary>
/// クアッド連射（パッシブ解放効果）
/// </summary>
internal class AbilityEffect_2304 : AbilityEffect_ProcessPlayerWeaponContGunAttack
{
    /// <summary>
    /// Fills the base class settings: one attack, one additionalShopNumForEachAttack entry of 3,
    /// and two animations.
    /// </summary>
    protected override void Setup()
    {
        attackCount = 1;
        additionalShopNumForEachAttack.Add(3);

        // クアッド
        AnimationIdList.Clear();
        // Clear runs first, so only these two animations remain in the list.
        AnimationIdList.Add(PlayerCharacterOnMission.Animation.Gun_QuadAttack_1);        // 縦突き
        AnimationIdList.Add(PlayerCharacterOnMission.Animation.Gun_QuadAttack_2);        // 斜め切り下げ
    }
}
