using ProcessMap.Server;

namespace ProcessMap.EpiserverX.Common
{
    /// <summary>
    /// The IServerDataServiceFactory named by the DataServiceFactory setting: one FileDataService
    /// for every request URL.
    /// </summary>
    public class FileDataServiceFactory : IServerDataServiceFactory
    {
        private readonly FileDataService _service = new FileDataService();

        public IServerDataService GetService(string serviceUrl)
        {
            return _service;
        }
    }
}
