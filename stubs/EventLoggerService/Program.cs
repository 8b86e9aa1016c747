// Stand-in for the remote EventLoggerService, which can't be had here. It hosts the service
// contract over basicHttpBinding, answers IsAlive with true and prints every entry it receives.
// It declares the data contract itself: both variants of RalriNo.Common.ApplicationServices
// share one assembly name and can't be loaded side by side.
namespace EventLoggerStandIn
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [DataContract(Name = "ClientEventTypes", Namespace = EventLogRequest.DataNamespace)]
    public enum ClientEventTypes
    {
        [EnumMember] Debug = 0,
        [EnumMember] Information = 1,
        [EnumMember] Warning = 2,
        [EnumMember] Error = 3,
    }

    [DataContract(Name = "EventLogRequest", Namespace = DataNamespace)]
    [KnownType(typeof(ClientEventTypes))]
    public class EventLogRequest
    {
        public const string DataNamespace = "http://schemas.datacontract.org/2004/07/RalriNo.Common.ApplicationServices";

        [DataMember] public string ClientDetails { get; set; }
        [DataMember] public int EventDetailCode { get; set; }
        [DataMember] public object EventSource { get; set; }
        [DataMember] public DateTime EventTime { get; set; }
        [DataMember] public ClientEventTypes EventType { get; set; }
        [DataMember] public string ExceptionMessage { get; set; }
        [DataMember] public string ExceptionStackTrace { get; set; }
        [DataMember] public string ExceptionType { get; set; }
        [DataMember] public Guid Id { get; set; }
        [DataMember] public string Message { get; set; }
    }

    // The default actions, namespace + "EventLoggerService/" + operation, are the client's.
    [ServiceContract(Name = "EventLoggerService", Namespace = "http://ralrino.net/ApplicationServices/EventLoggerService/2011/05/")]
    public interface IEventLoggerService
    {
        [OperationContract] bool IsAlive();
        [OperationContract] void Debug(EventLogRequest request);
        [OperationContract] string Log(EventLogRequest request);
        [OperationContract] void LogError(EventLogRequest request);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class EventLoggerService : IEventLoggerService
    {
        /// <summary>
        /// Raised with the operation's name for every entry received.
        /// </summary>
        public event Action<string, EventLogRequest> Received;

        public bool IsAlive()
        {
            return true;
        }

        public void Debug(EventLogRequest request)
        {
            this.Record("Debug", request);
        }

        public string Log(EventLogRequest request)
        {
            this.Record("Log", request);
            return request.Id.ToString();
        }

        public void LogError(EventLogRequest request)
        {
            this.Record("LogError", request);
        }

        private void Record(string operation, EventLogRequest request)
        {
            lock (this)
            {
                Console.WriteLine("{0} {1}: {2} (detail code {3}, source {4}, exception {5})",
                    operation, request.EventType, request.Message, request.EventDetailCode,
                    request.EventSource ?? "none", string.IsNullOrEmpty(request.ExceptionType) ? "none" : request.ExceptionType);
                Console.WriteLine(request.ClientDetails);
            }

            var received = this.Received;
            if (received != null)
                received(operation, request);
        }

        public static ServiceHost Open(EventLoggerService service, string address)
        {
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(IEventLoggerService), new BasicHttpBinding(), address);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : "http://localhost:8731/EventLoggerService";

            Open(new EventLoggerService(), address);
            Console.WriteLine("EventLoggerService stand-in listening at {0}; Ctrl+C stops it.", address);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
