/// <summary>
/// Screen identifiers numbered consecutively from 1000 (StartPanel) to 1008 (Leaderboard).
/// </summary>
public enum ScreenName
{
    StartPanel = 1000,
    StatsPanel = 1001,
    InfoPanel = 1002,
    CodesPanel = 1003,
    GameOverPanel = 1004,
    UpgradesPanel = 1005,
    QuickShopPanel = 1006,
    Playing = 1007,
    Leaderboard = 1008
}
