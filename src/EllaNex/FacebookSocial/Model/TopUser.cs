using System;

namespace EllaNex.FacebookSocial.Model
{
    /// <summary>
    /// A Graph API user entry: field names match the JSON keys.
    /// </summary>
    [Serializable]
    public class TopUser
    {
        public string id;
        public string name;
        public Picture picture;
        public UserScores scores;
    }
}
