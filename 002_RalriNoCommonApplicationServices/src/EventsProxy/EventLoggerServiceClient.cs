namespace RalriNo.Common.ApplicationServices.EventsProxy {
    using System;
    
    
    /// <summary>
    /// Event-based asynchronous client of the EventLoggerService contract. The endpoint comes from
    /// the calling application's config file (contract "EventsProxy.EventLoggerService").
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventLoggerServiceClient : System.ServiceModel.ClientBase<EventLoggerService> {
        
        public EventLoggerServiceClient() {
        }
        
        public event System.EventHandler<IsAliveCompletedEventArgs> IsAliveCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DebugCompleted;
        
        public event System.EventHandler<LogCompletedEventArgs> LogCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogErrorCompleted;
        
        public void IsAliveAsync() {
            base.InvokeAsync(
                (inValues, callback, asyncState) => base.Channel.BeginIsAlive(callback, asyncState),
                null,
                result => new object[] { base.Channel.EndIsAlive(result) },
                this.OnIsAliveCompleted,
                null);
        }
        
        private void OnIsAliveCompleted(object state) {
            if ((this.IsAliveCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.IsAliveCompleted(this, new IsAliveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DebugAsync(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request, object userState) {
            base.InvokeAsync(
                (inValues, callback, asyncState) => base.Channel.BeginDebug(((EventLogRequest)(inValues[0])), callback, asyncState),
                new object[] { request },
                result => { base.Channel.EndDebug(result); return null; },
                this.OnDebugCompleted,
                userState);
        }
        
        private void OnDebugCompleted(object state) {
            if ((this.DebugCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DebugCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LogAsync(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request, object userState) {
            base.InvokeAsync(
                (inValues, callback, asyncState) => base.Channel.BeginLog(((EventLogRequest)(inValues[0])), callback, asyncState),
                new object[] { request },
                result => new object[] { base.Channel.EndLog(result) },
                this.OnLogCompleted,
                userState);
        }
        
        private void OnLogCompleted(object state) {
            if ((this.LogCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LogCompleted(this, new LogCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LogErrorAsync(RalriNo.Common.ApplicationServices.EventsProxy.EventLogRequest request, object userState) {
            base.InvokeAsync(
                (inValues, callback, asyncState) => base.Channel.BeginLogError(((EventLogRequest)(inValues[0])), callback, asyncState),
                new object[] { request },
                result => { base.Channel.EndLogError(result); return null; },
                this.OnLogErrorCompleted,
                userState);
        }
        
        private void OnLogErrorCompleted(object state) {
            if ((this.LogErrorCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LogErrorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
    }
}
