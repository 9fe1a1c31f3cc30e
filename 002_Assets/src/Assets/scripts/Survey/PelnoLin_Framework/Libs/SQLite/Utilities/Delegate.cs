/// <summary>
/// Callback signatures: one reports success as a bool and the other takes no arguments.
/// </summary>
public delegate void ContentFinishedCallback(bool success);
public delegate void ContentCompletedCallback();
