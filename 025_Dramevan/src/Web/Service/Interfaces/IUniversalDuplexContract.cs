/*
 * Duplex WCF contract named DuplexService: clients send messages one way, and the service reaches
 * clients through the callback contract.
 */
using System.ServiceModel;
using Dramevan.Web.Service.Messages;
using CSharp.Library.Resolver;

namespace Dramevan.Web.Service.Interfaces
{
	[ServiceContract(Name = "DuplexService", CallbackContract = typeof(IUniversalDuplexCallbackContract))]
	public interface IUniversalDuplexContract
	{
		[OperationContract(IsOneWay = true)]
		[ApplyDataContractResolver]
		void SendToService(DuplexMessage msg);
	}
}
