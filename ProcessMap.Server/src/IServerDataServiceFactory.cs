namespace ProcessMap.Server
{
    /// <summary>
    /// Gets a dataservice based on the current webrequest.
    /// </summary>
    public interface IServerDataServiceFactory
    {
        IServerDataService GetService(string serviceUrl);
    }
}
