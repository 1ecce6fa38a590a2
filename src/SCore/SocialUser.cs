namespace SCore
{
    /// <summary>
    /// A player's social account: the player or one of the player's friends.
    /// </summary>
    public class SocialUser
    {
        public string id;
        public string name;
        public string pictureUrl;
    }
}
