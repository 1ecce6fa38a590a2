/// <summary>
/// Build indices of scenes. 2 is the chapter map and 4 the level screen; DailyChallenge is loaded
/// by name.
/// </summary>
public enum SCORES
{
    Splash = 0,
    Menu = 1,
    SpecialOfferScene = 3
}
