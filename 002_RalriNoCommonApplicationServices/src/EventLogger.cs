/*
 * Sends client events to a remote logging service asynchronously, keeping each event in an
 * in-memory queue until a completion handler confirms that the service accepted it. Every public
 * call queues its request first and sends it only if the service is believed available.
 * Availability is cached and checked again by an IsAlive ping at most once a minute when it is
 * read. When a ping finds the service up after it was marked down, everything queued is resent.
 * The static constructor hands NetworkDelegateManager one callback that starts a ping and one that
 * marks the service down.
 */
namespace RalriNo.Common.ApplicationServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;
    using System.ComponentModel;
    using RalriNo.Common.ApplicationServices.EventsProxy;

    public class EventLogger
    {
        /// <summary>
        /// Created on first use through PendingRequests, and that same list is the lock object for
        /// every access to the queue.
        /// </summary>
        private static List<EventLogRequest> _pendingRequests = null;
        private static bool _isServiceAvailable = false;
        /// <summary>
        /// MinValue makes the first availability read start a ping.
        /// </summary>
        private static DateTime _lastServiceHeartbeatCheck = DateTime.MinValue;
        /// <summary>
        /// Passed to every new request; replaceable through RegisterGetApplicationDetailsDelegate.
        /// </summary>
        private static Func<string> _getApplicationDetails = ClientApplicationInformation.GetDetails;

        static EventLogger()
        {
            // Marking the service down goes through the setter, which also stamps the heartbeat
            // time, so no new ping starts for a minute.
            NetworkDelegateManager.RegisterDelegates(CheckServiceIsAvailable, () => { IsServiceAvailable = false; });
        }

        protected internal static List<EventLogRequest> PendingRequests
        {
            get
            {
                if (_pendingRequests == null)
                {
                    _pendingRequests = new List<EventLogRequest>();
                }

                return _pendingRequests;
            }
        }

        protected static bool IsServiceAvailable
        {
            get
            {
                // The ping is asynchronous, so this read still returns the old cached value. At
                // startup it returns false, so the first events are only queued and are sent
                // later, when the ping's completion resends the queue.
                if ((DateTime.Now - _lastServiceHeartbeatCheck) > TimeSpan.FromMinutes(1))
                {
                    // Stamped before the ping so that reads within the next minute do not start
                    // another one.
                    _lastServiceHeartbeatCheck = DateTime.Now;
                    CheckServiceIsAvailable();
                }

                return _isServiceAvailable;
            }
            private set
            {
                // Every status update counts as a heartbeat, so a successful call delays the next
                // ping.
                _lastServiceHeartbeatCheck = DateTime.Now;
                _isServiceAvailable = value;
            }
        }

        public static void RegisterGetApplicationDetailsDelegate(Func<string> function)
        {
            // A null delegate is ignored and the current one is kept.
            if (function != null)
                _getApplicationDetails = function;
        }
        
        public static void Debug(string message)
        {
            // Queued even when the service is down; the Guid passed as user state lets
            // DebugCompleted find the request and dequeue it.
            var request = QueueRequest(ClientEventTypes.Debug, message, null, 0);

            if (IsServiceAvailable)
            {
                var svc = new EventLoggerServiceClient();
                svc.DebugCompleted += new EventHandler<AsyncCompletedEventArgs>(DebugCompleted);
                svc.DebugAsync(request, request.Id);
            }
        }

        public static void LogError(Exception ex)
        {
            // The exception's message becomes the message and its stack trace is passed as the
            // source.
            var request = QueueRequest(ex);

            if (IsServiceAvailable)
            {
                var svc = new EventLoggerServiceClient();
                svc.LogErrorCompleted += new EventHandler<AsyncCompletedEventArgs>(LogErrorCompleted);
                svc.LogErrorAsync(request, request.Id);
            }
        }

        public static void LogWarning(string message)
        {
            LogWarning(message, null, 0);
        }

        public static void LogWarning(string message, Object source, int detailCode)
        {
            Log(ClientEventTypes.Warning, message, source, detailCode);
        }

        public static void LogInformation(string message)
        {
            LogInformation(message, null, 0);
        }

        public static void LogInformation(string message, Object source, int detailCode)
        {
            Log(ClientEventTypes.Information, message, source, detailCode);
        }

        protected static void ProcessPendingRequests()
        {
            // Resends every queued event, including ones already in flight, so the service can
            // receive an event more than once. Error events go through LogError and all others
            // through Log. Completion handlers change the queue on other threads, so a copy taken
            // under its lock is walked.
            EventLogRequest[] requests;
            lock (PendingRequests)
                requests = PendingRequests.ToArray();

            foreach (var request in requests)
            {
                var svc = new EventLoggerServiceClient();

                if (request.Exception != null)
                {
                    svc.LogErrorCompleted += new EventHandler<AsyncCompletedEventArgs>(LogErrorCompleted);
                    svc.LogErrorAsync(request, request.Id);
                }
                else
                {
                    svc.LogCompleted += new EventHandler<LogCompletedEventArgs>(LogCompleted);
                    svc.LogAsync(request, request.Id);
                }
            }
        }

        /// <summary>
        /// Yields null when the id is not queued, and SingleOrDefault throws if two requests share
        /// an id.
        /// </summary>
        private static EventLogRequest GetRequest(Guid id)
        {
            lock (PendingRequests)
                return PendingRequests.SingleOrDefault(ev => ev.Id == id);
        }

        private static EventLogRequest QueueRequest(Exception ex)
        {
            // Unlike the other overloads, details is null here rather than an empty string.
            return QueueRequest(
                ClientEventTypes.Error,
                ex.Message,
                ex.StackTrace,
                0,
                ex,
                null);
        }

        private static EventLogRequest QueueRequest(ClientEventTypes clientEventTypes, string message, Object source, int detailCode)
        {
            return QueueRequest(
                clientEventTypes,
                message,
                source,
                detailCode,
                null,
                string.Empty);
        }

        private static EventLogRequest QueueRequest(ClientEventTypes eventType, string message, Object source, int detailCode, Exception ex, string details)
        {
            var request = new EventLogRequest(details, ex, _getApplicationDetails)
                              {
                                  Message = message,
                                  EventType = eventType,
                                  Id = Guid.NewGuid(),
                                  EventTime = DateTime.Now,
                                  EventDetailCode = detailCode,
                                  EventSource = source
                              };

            lock (PendingRequests)
                PendingRequests.Add(request);

            return request;
        }

        /// <summary>
        /// If the id is no longer queued, GetRequest yields null and Remove changes nothing.
        /// </summary>
        private static void DequeueRequest(Guid id)
        {
            lock (PendingRequests)
                PendingRequests.Remove(GetRequest(id));
        }

        /// <summary>
        /// Fire-and-forget; the answer arrives in CheckServiceIsAvailableCompleted.
        /// </summary>
        protected internal static void CheckServiceIsAvailable()
        {
            var svc = new EventLoggerServiceClient();
            svc.IsAliveCompleted += new EventHandler<IsAliveCompletedEventArgs>(CheckServiceIsAvailableCompleted);
            svc.IsAliveAsync();
        }

        protected internal static void Log(EventLogRequest request)
        {
            // While the service is believed down the request only stays queued until
            // ProcessPendingRequests sends it.
            if (IsServiceAvailable)
            {
                var svc = new EventLoggerServiceClient();
                svc.LogCompleted += new EventHandler<LogCompletedEventArgs>(LogCompleted);
                svc.LogAsync(request, request.Id);
            }
        }

        protected internal static void Log(ClientEventTypes eventType, string message, Object source, int detailCode)
        {
            var request = QueueRequest(eventType, message, source, detailCode);

            Log(request);
        }

        #region EventLoggerService Completed Event Handlers

        protected static void CheckServiceIsAvailableCompleted(object sender, IsAliveCompletedEventArgs e)
        {
            // Result rethrows when the ping failed or was cancelled, so those count as down.
            bool isAlive = e.Error == null && !e.Cancelled && e.Result;

            // Every client serves one call, so it is released once the call completes. Abort,
            // unlike Close, does not throw for a client whose call failed.
            ((EventLoggerServiceClient)sender).Abort();

            // Compared against the raw field before it is updated, so the queue is resent only on
            // a change from down to up; reading the property here could start another ping.
            if (_isServiceAvailable == false && isAlive == true)
                ProcessPendingRequests();

            IsServiceAvailable = isAlive;
        }

        protected static void LogCompleted(object sender, LogCompletedEventArgs e)
        {
            // Only success updates availability, to true; a failed call leaves the flag as it was.
            UpdateIsServiceAvailableHelper(e.Error);

            var svc = sender as EventLoggerServiceClient;
            // The handler is detached before the client is released.
            svc.LogCompleted -= LogCompleted;
            svc.Abort();
            // UserState is the request's Guid passed to LogAsync, rebuilt from its string form.
            var requestId = new Guid(e.UserState.ToString());

            if (!e.Cancelled && e.Error == null)
            {
                // Only a confirmed request leaves the queue.
                DequeueRequest(requestId);
            }
            else if (e.Error != null)
            {
                // The failure is logged as a new error event with its own id, while the original
                // request stays queued.
                LogError(e.Error);
            }
            else if (e.Cancelled)
            {
                // A cancellation becomes a warning with detail code 5 whose source is the
                // still-queued original request, or null if it is gone.
                Log(
                    ClientEventTypes.Warning, 
                    "Logging request has been cancelled.", 
                    GetRequest(requestId),
                    5);
            }
        }

        protected static void LogErrorCompleted(object sender, AsyncCompletedEventArgs e)
        {
            UpdateIsServiceAvailableHelper(e.Error);

            var svc = sender as EventLoggerServiceClient;
            svc.LogErrorCompleted -= LogErrorCompleted;
            svc.Abort();
            var requestId = new Guid(e.UserState.ToString());

            if (!e.Cancelled && e.Error == null)
            {
                DequeueRequest(requestId);
            }
            else if (e.Error != null)
            {
                // The request stays queued for a later resend, and no further event is logged.
                return;
            }
            else if (e.Cancelled)
            {
                Log(
                    ClientEventTypes.Warning, 
                    "Logging request has been cancelled.", 
                    GetRequest(requestId), 
                    5);
            }
        }

        protected static void DebugCompleted(object sender, AsyncCompletedEventArgs e)
        {
            UpdateIsServiceAvailableHelper(e.Error);

            var svc = sender as EventLoggerServiceClient;
            svc.DebugCompleted -= DebugCompleted;
            svc.Abort();
            var requestId = new Guid(e.UserState.ToString());

            // Failed or cancelled debug requests stay queued.
            if (!e.Cancelled && e.Error == null)
                DequeueRequest(requestId);
        }

        private static void UpdateIsServiceAvailableHelper(Exception e)
        {
            // A non-null error never marks the service down here.
            if (e == null)
                IsServiceAvailable = true;
        }

        #endregion
    }
}
