/// <summary>
/// Content kinds 0 to 4, each tagged with a Name string that begins with an underscore.
/// </summary>
internal enum StandardContentType
{
    [Name("_home")]
    Home,
    [Name("_mission")]
    Mission,
    [Name("_evlatro")]
    Evlatro,
    [Name("_menu")]
    Menu,
    [Name("_result")]
    AllResult
}
