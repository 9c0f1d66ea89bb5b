/*
 * WCF REST contract for a debrief viewer: fetch a simulation activity's catalog, download one of
 * its files by original path, and upload files with change and new dates.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Dramevan.Web.Helpers;
using Dramevan.Web.JsonModel;
using dramevan.Interfaces;
using dramevan.VideoPit;
using Dramevan.Poco;
using Zalrevel.Storage.DramevanAnalysis;

namespace Dramevan.Web
{
	/// <summary>
	/// Shares its contract namespace with IDramevanWebservice; changing it breaks clients generated
	/// against that namespace.
	/// </summary>
	[ServiceContract(Namespace = "http://www.zalrevel.com/dramevan")]
	public interface IDebriefViewerService
	{
			[OperationContract]
			[WebGet(UriTemplate = "/getsimulationactivitycatalog?simulationactivityid={simulationActivityId}")]
			Catalog GetSimulationActivityCatalog(Guid simulationActivityId);

			/// <summary>
			/// Both values come from the query string, and the returned stream becomes the response
			/// body.
			/// </summary>
			[OperationContract]
            [WebGet(UriTemplate = "/getsimulationactivityfile?simulationactivityid={simulationActivityId}&orgpath={orgPath}")]
			Stream GetSimulationActivityFile(Guid simulationActivityId, string orgPath);

			/// <summary>
			/// WebInvoke without a Method uses POST, and the Stream parameter not bound to the
			/// template receives the raw request body.
			/// </summary>
			[OperationContract]
			[WebInvoke(UriTemplate = "/putsimulationactivityfiles?simulationactivityid={simulationActivityId}&filepath={filePath}&changedate={changeDate}&newdate={newDate}")]
			Stream PutSimulationActivityFiles(Guid simulationActivityId, string filePath, DateTime changeDate, DateTime newDate, Stream content);

	}
}
