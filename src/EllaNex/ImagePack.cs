namespace EllaNex
{
    /// <summary>
    /// A set of images by id; isLocal ones ship in Resources, the others are downloaded.
    /// </summary>
    public class ImagePack
    {
        public int id;
        public bool isLocal;
        public string[] images;
    }
}
