/// <summary>
/// Picks reliable or unreliable sending of data; RELIABLE is 0 and so the default.
/// </summary>
public enum GameCenterDataSendType
{
    RELIABLE = 0,
    UNRELIABLE = 1
}
