/// <summary>
/// Quest acceptance states numbered 1 to 4, each tied to a NameText key; LimitValue 5 is one past
/// Completed.
/// </summary>
internal enum QuestAcceptStatus
{
    [NameText("C_PARAMETER_QUEST_ACCEPT_TYPE_NOT_ACCEPT")]
    NotAccept = 1,
    [NameText("C_PARAMETER_QUEST_ACCEPT_TYPE_ACCEPTED")]
    Accepted = 2,
    [NameText("C_PARAMETER_QUEST_ACCEPT_TYPE_MET")]
    Met = 3,
    [NameText("C_PARAMETER_QUEST_ACCEPT_TYPE_COMPLETED")]
    Completed = 4,

    LimitValue = 5
}
