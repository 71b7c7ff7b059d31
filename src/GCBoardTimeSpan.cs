/// <summary>
/// Board time spans numbered from shortest, TODAY at 0, to longest, ALL_TIME at 2.
/// </summary>
public enum GCBoardTimeSpan
{
    ALL_TIME = 2,
    WEEK = 1,
    TODAY = 0
}
