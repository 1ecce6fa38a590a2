namespace EllaNex.Ratings
{
    /// <summary>
    /// One row of a ratings list from the server.
    /// </summary>
    public class PlayerItem
    {
        public string uID;
        public string name;
        public int score;
        public int place;
    }
}
