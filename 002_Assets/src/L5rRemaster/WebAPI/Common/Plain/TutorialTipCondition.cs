/// <summary>
/// Tutorial tip triggers numbered consecutively from 0 to 14, with LimitValue at 15.
/// </summary>
internal enum TutorialTipCondition
{
    Non,                    // なし
    FirstEvlatro01,     // ペリスティリウム（1回目ダイアログ①）
    FirstEvlatro02,     // ペリスティリウム（1回目ダイアログ②）
    TutorialBattle1,        // チュートリアルバトル（1回目）
    TutorialBattle2,        // チュートリアルバトル（2回目）
    TutorialBattle3,        // チュートリアルバトル（3回目）
    TutorialBattle4,        // チュートリアルバトル（4回目）
    /// <summary>
    /// TutorialEvlatro1 is 7, and the Help entries that follow run from 9 to 14.
    /// </summary>
    TutorialEvlatro1,
    TutorialEvlatro2,
    HelpEvlatro1,
    HelpEvlatro2,
    HelpBattle1,
    HelpBattle2,
    HelpBattle3,
    HelpBattle4,
    LimitValue              // リミット値
}
