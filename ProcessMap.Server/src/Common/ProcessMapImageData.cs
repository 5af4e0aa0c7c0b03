namespace ProcessMap.Server.Common
{
    /// <summary>
    /// The image of a process map with its HTML image map (and link pop-ups) and alternative text.
    /// </summary>
    public class ProcessMapImageData : ImageData
    {
        public string Html { get; set; }

        public string AltText { get; set; }
    }
}
