/*
 * Serializable holder for the one url string of a Picture's data.
 */
using System;

namespace EllaNex.FacebookSocial.Model
{
    [Serializable]
    public class PictureData
    {
        public string url;
    }
}
