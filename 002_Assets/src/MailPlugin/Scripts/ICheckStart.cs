/// <summary>
/// Exposes a read-only flag that reports whether the implementer has started.
/// </summary>
public interface ICheckStart
{
    bool isStart{get;}
}
