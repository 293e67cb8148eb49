/*
 * Declares a WCF service contract with two operations that clients can call over a channel:
 * QuickAdd, which takes a URL and a remote-call flag, and BringToFront.
 */
using System.ServiceModel;

namespace TORMENEX.VideoDownloader.Abstract
{
	[ServiceContract(Namespace = "http://PellaRel.ExternalCommandHost")]
	public interface IExternalCommandService
	{
		[OperationContract]
		void QuickAdd(string url, bool isRemoteCall);

		[OperationContract]
		void BringToFront();
	}
}
