using UnityEngine;

/// <summary>
/// ‘˝ﬁ§Ê„»Ï–ÛÕ⁄´‡¯
/// </summary>
class AbilityEffect_99999 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// ﬂ″–Êª◊·º´ÊÙﬂ‚æ ∆µÕÙ˘Ë¸º⁄‘˝
    /// </summary>
    protected override void ProcessStart()
    {
        // This ends on the first step, so the ability plays nothing and applies no effect.
        SetProcessEnd();
    }
}
