namespace EllaNex
{
    /// <summary>
    /// One comics page: its image and the language keys of its author and quote.
    /// </summary>
    public class ComicsPage
    {
        public string imagePath;
        public string authorTag;
        public string quoteTag;
    }
}
