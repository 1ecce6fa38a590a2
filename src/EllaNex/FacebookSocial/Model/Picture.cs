using System;

namespace EllaNex.FacebookSocial.Model
{
    /// <summary>
    /// A user's "picture" field: {"data": {"url": ...}}.
    /// </summary>
    [Serializable]
    public class Picture
    {
        public PictureData data;
    }
}
