/*
 * Callback side of the duplex service: one-way sends to clients using the Begin/End asynchronous
 * pattern.
 */
using System;
using System.ServiceModel;
using Dramevan.Web.Service.Messages;
using CSharp.Library.Resolver;

namespace Dramevan.Web.Service.Interfaces
{
	[ServiceContract]
	public interface IUniversalDuplexCallbackContract
	{
		[OperationContract(IsOneWay = true, AsyncPattern = true)]
		[ApplyDataContractResolver]
		IAsyncResult BeginSendToClient(DuplexMessage msg, AsyncCallback acb, object state);

		/// <summary>
		/// End half of the pair; it needs no attribute.
		/// </summary>
		void EndSendToClient(IAsyncResult iar);
	}
}
