namespace ProcessMap.Server.Common
{
    /// <summary>
    /// An image as served over HTTP: its bytes and content type.
    /// </summary>
    public class ImageData
    {
        public string ContentType { get; set; }

        public byte[] Data { get; set; }
    }
}
