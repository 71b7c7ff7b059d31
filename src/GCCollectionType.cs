/// <summary>
/// Chooses between friends-only and global sets; FRIENDS is 0 and so the default.
/// </summary>
public enum GCCollectionType
{
    GLOBAL = 1,
    FRIENDS = 0
}
