/// <summary>
/// Vertical placement for iAd: TOP at 0, the default, or BOTTOM at 1.
/// </summary>
public enum iAdGravity
{
    TOP = 0,
    BOTTOM = 1
}
