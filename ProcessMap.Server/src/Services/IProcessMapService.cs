/*
 * WCF contract returning icon data as a raw stream over HTTP GET.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ProcessMap.Server.Services {
	[ServiceContract]
	internal interface IProcessMapService {
		/// <summary>
		/// The {iconKey} URI segment binds by name to the iconKey parameter.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "icons/{iconKey}")]
		Stream GetIcon(string iconKey);
	}
}
