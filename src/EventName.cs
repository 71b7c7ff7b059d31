/// <summary>
/// Event identifiers with explicit codes, not listed in numeric order: hazards take 108 to 115, and
/// each matching Survived member is that code plus 100, e.g. Tunnel 108 and TunnelSurvived 208.
/// </summary>
public enum EventName
{
    TutorialStarted = 100,
    TutorialEnded = 101,
    Death = 102,
    CodeEntered = 103,
    Share = 104,
    RemoveAdsClicked = 105,
    RewindForToken = 106,
    RewindForAd = 107,
    Tunnel = 108,
    Slalom = 109,
    Circus = 110,
    Betrayal = 111,
    Squaring = 112,
    Inversion = 113,
    MeteorStorm = 114,
    PlayAgain = 600,
    StartGame = 700,
    Blizzard = 115,
    NotEnoughInGameCurrency = 116,
    TunnelSurvived = 208,
    BetrayalSurvived = 211,
    CircusSurvived = 210,
    SlalomSurvived = 209,
    SquaringSurvived = 212,
    InversionSurvived = 213,
    MeteorStormSurvived = 214,
    BlizzardSurvived = 215,
    VideoStarted = 300
}
