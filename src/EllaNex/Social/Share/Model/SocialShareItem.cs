using System;

namespace EllaNex.Social.Share.Model
{
    /// <summary>
    /// Something the game shares, found by id; contentURL is the link behind it.
    /// </summary>
    [Serializable]
    public class SocialShareItem
    {
        public string id;
        public string contentURL;
    }
}
