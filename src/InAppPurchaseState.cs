/// <summary>
/// Purchase outcomes numbered 0 to 3; Purchased is 0 and thus the default value.
/// </summary>
public enum InAppPurchaseState
{
    Purchased = 0,
    Failed = 1,
    Deferred = 2,
    Restored = 3
}
