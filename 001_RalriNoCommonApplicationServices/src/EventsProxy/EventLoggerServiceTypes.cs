namespace RalriNo.Common.ApplicationServices.EventsProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventLogRequest", Namespace="http://schemas.datacontract.org/2004/07/RalriNo.Common.ApplicationServ" +
        "ices")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ClientEventTypes))]
    public partial class EventLogRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string ClientDetailsField;
        
        private int EventDetailCodeField;
        
        private object EventSourceField;
        
        private System.DateTime EventTimeField;
        
        private ClientEventTypes EventTypeField;
        
        private string ExceptionMessageField;
        
        private string ExceptionStackTraceField;
        
        private string ExceptionTypeField;
        
        private System.Guid IdField;
        
        private string MessageField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientDetails {
            get {
                return this.ClientDetailsField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientDetailsField, value) != true)) {
                    this.ClientDetailsField = value;
                    this.RaisePropertyChanged("ClientDetails");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EventDetailCode {
            get {
                return this.EventDetailCodeField;
            }
            set {
                if ((this.EventDetailCodeField.Equals(value) != true)) {
                    this.EventDetailCodeField = value;
                    this.RaisePropertyChanged("EventDetailCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object EventSource {
            get {
                return this.EventSourceField;
            }
            set {
                if ((object.ReferenceEquals(this.EventSourceField, value) != true)) {
                    this.EventSourceField = value;
                    this.RaisePropertyChanged("EventSource");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EventTime {
            get {
                return this.EventTimeField;
            }
            set {
                if ((this.EventTimeField.Equals(value) != true)) {
                    this.EventTimeField = value;
                    this.RaisePropertyChanged("EventTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ClientEventTypes EventType {
            get {
                return this.EventTypeField;
            }
            set {
                if ((this.EventTypeField.Equals(value) != true)) {
                    this.EventTypeField = value;
                    this.RaisePropertyChanged("EventType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ExceptionMessage {
            get {
                return this.ExceptionMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ExceptionMessageField, value) != true)) {
                    this.ExceptionMessageField = value;
                    this.RaisePropertyChanged("ExceptionMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ExceptionStackTrace {
            get {
                return this.ExceptionStackTraceField;
            }
            set {
                if ((object.ReferenceEquals(this.ExceptionStackTraceField, value) != true)) {
                    this.ExceptionStackTraceField = value;
                    this.RaisePropertyChanged("ExceptionStackTrace");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ExceptionType {
            get {
                return this.ExceptionTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ExceptionTypeField, value) != true)) {
                    this.ExceptionTypeField = value;
                    this.RaisePropertyChanged("ExceptionType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                if ((object.ReferenceEquals(this.MessageField, value) != true)) {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}


namespace RalriNo.Common.ApplicationServices.EventsProxy {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public LogCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}

namespace RalriNo.Common.ApplicationServices.EventsProxy {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class IsAliveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public IsAliveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
