/*
 * Picks which ratings list is shown: the global one or friends only.
 */
namespace EllaNex.Ratings
{
    public enum LeaderboardTab
    {
        Global,
        Friends
    }
}
