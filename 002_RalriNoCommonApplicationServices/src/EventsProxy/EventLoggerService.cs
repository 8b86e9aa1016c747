namespace RalriNo.Common.ApplicationServices.EventsProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ClientEventTypes", Namespace="http://schemas.datacontract.org/2004/07/RalriNo.Common.ApplicationS" +
        "ervices")]
    public enum ClientEventTypes : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Debug = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Information = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 3,
    }
}

namespace RalriNo.Common.ApplicationServices.EventsProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/", ConfigurationName="EventsProxy.EventLoggerService")]
    public interface EventLoggerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/IsAlive", ReplyAction="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/IsAliveResponse")]
        bool IsAlive();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/IsAlive", ReplyAction="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/IsAliveResponse")]
        System.IAsyncResult BeginIsAlive(System.AsyncCallback callback, object asyncState);
        
        bool EndIsAlive(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/Debug", ReplyAction="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/DebugResponse")]
        void Debug(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/Debug", ReplyAction="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/DebugResponse")]
        System.IAsyncResult BeginDebug(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request, System.AsyncCallback callback, object asyncState);
        
        void EndDebug(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/Log", ReplyAction="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/LogResponse")]
        string Log(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/Log", ReplyAction="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/LogResponse")]
        System.IAsyncResult BeginLog(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request, System.AsyncCallback callback, object asyncState);
        
        string EndLog(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/LogError", ReplyAction="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/LogErrorResponse")]
        void LogError(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/LogError", ReplyAction="http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/EventLoggerSe" +
            "rvice/LogErrorResponse")]
        System.IAsyncResult BeginLogError(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request, System.AsyncCallback callback, object asyncState);
        
        void EndLogError(System.IAsyncResult result);
    }
}
