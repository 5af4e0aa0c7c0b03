namespace ProcessMap.Server.Common
{
    /// <summary>
    /// A page of the site that holds a process map, as listed by the web service.
    /// </summary>
    public class ProcessMapPage
    {
        /// <summary>
        /// The identifier LoadProcessMap takes.
        /// </summary>
        public string Identifier { get; set; }

        public string Name { get; set; }
    }
}
