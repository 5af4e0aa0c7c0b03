/*
 * HTTP module that registers a WcfVirtualPathProvider with the hosting environment once per
 * application domain.
 */
using System.Web;
using System.Web.Hosting;
namespace ProcessMap.Server.Services
{
	public class WcfPatchupModule : IHttpModule
	{
		private static bool virtualPathProviderInitialized;

		private static readonly object virtualPathProviderInitializedSyncLock = new object();

        #region Implementation of IHttpModule

        public void Dispose() {
			
		}

		/// <summary>
		/// Init can run for several HttpApplication instances. The static flag is checked again
		/// under the lock, so only the first call registers the provider.
		/// </summary>
		public void Init(HttpApplication context)
		{
			if (virtualPathProviderInitialized)
			{
				return;
			}

			lock (virtualPathProviderInitializedSyncLock)
			{
				if (virtualPathProviderInitialized)
				{
					return;
				}

                var vpp = new WcfVirtualPathProvider();
                HostingEnvironment.RegisterVirtualPathProvider(vpp);

				virtualPathProviderInitialized = true;
			}
		}

        #endregion
    }
}
