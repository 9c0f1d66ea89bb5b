using System;
using System.CodeDom.Compiler;
using System.ServiceModel;


namespace DramevanPlayer.LiveDataService {
    [ServiceContractAttribute(ConfigurationName="LiveDataService.DuplexService", CallbackContract=typeof(DuplexServiceCallback))]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface DuplexService {
        
        [OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/DuplexService/SendToService")]
        System.IAsyncResult BeginSendToService(DuplexMessage msg, System.AsyncCallback callback, object asyncState);
        
        void EndSendToService(System.IAsyncResult result);
    }
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface DuplexServiceCallback {
        
        [OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/DuplexService/SendToClient")]
        void SendToClient(DuplexMessage msg);
    }
}
