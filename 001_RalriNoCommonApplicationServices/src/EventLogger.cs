using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using RalriNo.Common.ApplicationServices.EventsProxy;
using System.ComponentModel;

namespace RalriNo.Common.ApplicationServices
{
    public class EventLogger
    {
        #region Constructors

        static EventLogger()
        {
            // The static constructor ties service state to the network: a restore triggers a new
            // ping, and a loss marks the service down at once without a call.
            NetworkDelegateManager.RegisterDelegates
            (
                // Network restored
                delegate
                {
                    CheckServiceIsAvailable();
                },
                // Network lost
                delegate
                {
                    IsServiceAvailable = false;
                }
            );
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Every entry is added here before sending and removed only when the matching completion
        /// handler reports success, so unsent entries stay here until a later resend.
        /// </summary>
        private static List<EventLogRequest> _pendingRequests = null;
        protected internal static List<EventLogRequest> PendingRequests
        {
            get
            {
                if ( _pendingRequests == null )
                {
                    _pendingRequests = new List<EventLogRequest>();
                }

                return _pendingRequests;
            }
        }

        /// <summary>
        /// Status of service availability when last successfully established
        /// </summary>
        private static bool _isServiceAvailable = false;

        /// <summary>
        /// Last date and time instance we checked status of service by pinging it
        /// </summary>
        private static DateTime _lastServiceHeartbeatCheck = DateTime.MinValue;

        /// <summary>
        /// Property responsible for maintaining last availability status of service
        /// </summary>
        protected static bool IsServiceAvailable
        {
            get
            {
                // When we last checked the service availability more than a minute ago
                if ( DateTime.Now - _lastServiceHeartbeatCheck > TimeSpan.FromMinutes( 1 ) )
                {
                    // Timestamp is updated before the ping, so reads that follow within the minute
                    // do not start more pings while one is running.
                    _lastServiceHeartbeatCheck = DateTime.Now;

                    CheckServiceIsAvailable();
                }

                return _isServiceAvailable;
            }
            private set
            {
                // Every assignment counts as a fresh check and pushes the next automatic ping back
                // a full minute.
                _lastServiceHeartbeatCheck = DateTime.Now;
                _isServiceAvailable = value;
            }
        }

        private static Func<string> _getApplicationDetails = ClientApplicationInformation.GetDetails;

        public static void RegisterGetApplicationDetailsDelegate( Func<string> function )
        {
            if ( function != null )
                _getApplicationDetails = function;
        }

        #endregion

        public static void Debug( string message )
        {
            // Queued even when the service is down, so it is sent later by ProcessPendingRequests.
            var request = QueueRequest( ClientEventTypes.Debug, message, null, 0 );

            if ( IsServiceAvailable )
            {
                var proxy = new EventLoggerServiceClient();
                proxy.DebugCompleted += new EventHandler<AsyncCompletedEventArgs>( DebugCompleted );
                proxy.DebugAsync( request, request.Id );
            }
        }

        public static void LogError( Exception ex )
        {
            var request = QueueRequest( ex );

            if ( IsServiceAvailable )
            {
                var proxy = new EventLoggerServiceClient();
                proxy.LogErrorCompleted += new EventHandler<AsyncCompletedEventArgs>( LogErrorCompleted );
                proxy.LogErrorAsync( request, request.Id );
            }
        }

        #region Warning logging helpers

        /// <summary>
        /// Static shortcut method to log the warning with a simple message only
        /// </summary>
        /// <param name="message"></param>
        public static void LogWarning( string message )
        {
            LogWarning( message, null, 0 );
        }

        /// <summary>
        /// Static shortcut method to log the warning with a simple message, source and detail code
        /// </summary>
        /// <param name="message"></param>
        public static void LogWarning( string message, object source, int detailCode )
        {
            Log( ClientEventTypes.Warning, message, source, detailCode );
        }

        #endregion
        
        #region Information logging helpers

        /// <summary>
        /// Static shortcut method to log the information with a simple message only
        /// </summary>
        /// <param name="message"></param>
        public static void LogInformation( string message )
        {
            LogInformation( message, null, 0 );
        }

        /// <summary>
        /// Static shortcut method to log the information with a simple message, source and detail code
        /// </summary>
        /// <param name="message"></param>
        public static void LogInformation( string message, object source, int detailCode )
        {
            Log( ClientEventTypes.Information, message, source, detailCode );
        }

        #endregion

        /// <summary>
        /// Send all pending chached logging requests to remote server
        /// </summary>
        protected static void ProcessPendingRequests()
        {
            // Entries are not removed here, only in the completion handlers, so a second run
            // before those finish sends the same entries again. Those handlers change the list on
            // other threads, so a copy taken under its lock is walked.
            EventLogRequest[] logRequests;
            lock ( PendingRequests )
                logRequests = PendingRequests.ToArray();

            foreach ( var logRequest in logRequests )
            {
                var proxy = new EventLoggerServiceClient();
                
                // If request if for an exception than we use special service method
                if ( logRequest.Exception != null )
                {
                    proxy.LogErrorCompleted += new EventHandler<AsyncCompletedEventArgs>( LogErrorCompleted );
                    proxy.LogErrorAsync( logRequest, logRequest.Id );
                }
                else
                {
                    proxy.LogCompleted += new EventHandler<LogCompletedEventArgs>( LogCompleted );
                    proxy.LogAsync( logRequest, logRequest.Id );
                }
            }
        }

        /// <summary>
        /// SingleOrDefault returns null when the id is already gone, and Remove(null) then does
        /// nothing; a duplicated Guid would throw.
        /// </summary>
        private static EventLogRequest GetRequest( Guid id )
        {
            var query =
                from ev in PendingRequests
                where ev.Id == id
                select ev;

            lock ( PendingRequests )
                return query.SingleOrDefault();
        }

        /// <summary>
        /// Pack the exception informaion into event log request
        /// </summary>
        /// <param name="ex"></param>
        private static EventLogRequest QueueRequest( Exception ex )
        {
            // Error entries send ex.StackTrace as the source object and null details.
            return QueueRequest( ClientEventTypes.Error, ex.Message, ex.StackTrace, 0, ex, null );
        }


        /// <summary>
        /// Pack Event Log and save it in pending log list
        /// </summary>
        /// <param name="clientEventTypes"></param>
        /// <param name="message"></param>
        private static EventLogRequest QueueRequest( ClientEventTypes clientEventTypes, string message, object source, int detailCode )
        {
            return QueueRequest( clientEventTypes, message, source, detailCode, null, string.Empty );
        }

        private static EventLogRequest QueueRequest( ClientEventTypes eventType, string message, object source, int detailCode, Exception ex, string details )
        {
            var request = new EventLogRequest
            (
                details, 
                ex, 
                _getApplicationDetails
            )
            {
                Message         = message,
                EventType       = eventType,
                Id              = Guid.NewGuid( ),
                EventTime       = DateTime.Now,
                EventDetailCode = detailCode,
                EventSource     = source
            };
            lock ( PendingRequests )
                PendingRequests.Add( request );
            return request;
        }

        private static void DequeueRequest( Guid id )
        {
            lock ( PendingRequests )
                PendingRequests.Remove( GetRequest( id ) );
        }

        #region Asynchronius methods

        /// <summary>
        /// Perform service availability check
        /// </summary>
        protected internal static void CheckServiceIsAvailable()
        {
            var service = new EventLoggerServiceClient();
            service.IsAliveCompleted += new EventHandler<IsAliveCompletedEventArgs>( CheckServiceIsAvailableCompleted );
            service.IsAliveAsync();
        }

        /// <summary>
        /// Log given request
        /// </summary>
        /// <param name="request"></param>
        protected internal static void Log( EventLogRequest request )
        {
            if ( IsServiceAvailable )
            {
                var proxy = new EventLoggerServiceClient();
                proxy.LogCompleted += new EventHandler<LogCompletedEventArgs>( LogCompleted );
                proxy.LogAsync( request, request.Id );
            }
        }

        protected internal static void Log( ClientEventTypes eventType, string message, object source, int detailCode )
        {
            var request = QueueRequest( eventType, message, source, detailCode );
            Log( request );
        }

        #endregion

        #region Event Handlers

        #region CheckServiceIs...

        protected static void CheckServiceIsAvailableCompleted( object sender, IsAliveCompletedEventArgs e )
        {
            // Reading Result rethrows if there is an error, so Error and Cancelled are checked
            // first.
            bool isAlive = e.Error == null && !e.Cancelled && e.Result;

            // Every proxy serves one call, so it is released once the call completes. Abort,
            // unlike Close, does not throw for a proxy whose call failed.
            ( (EventLoggerServiceClient)sender ).Abort();

            // Service availability changed from last check
            if ( !_isServiceAvailable && isAlive )
                ProcessPendingRequests();

            IsServiceAvailable = isAlive;
        }

        #endregion

        #region Log...

        protected static void LogCompleted( object sender, LogCompletedEventArgs e )
        {
            UpdateIsServiceAvailableHelper( e.Error );

            var logProxy = sender as EventLoggerServiceClient;
            logProxy.LogCompleted -= new EventHandler<LogCompletedEventArgs>( LogCompleted );
            logProxy.Abort();

            // UserState holds the request Guid passed to the Async call.
            Guid id = new Guid( e.UserState.ToString() );

            // Successful log 
            if ( !e.Cancelled && e.Error == null )
            {
                DequeueRequest( id );
            }

            // Error in request
            else if ( e.Error != null )
            {
                // A failed send is logged as a new error entry, while the original entry stays
                // queued for a resend.
                LogError( e.Error );
            }

            // Request was cancelled so log a warning about it
            else if ( e.Cancelled )
            {
                // The cancelled entry is itself the source of the warning and stays queued as
                // well.
                Log( ClientEventTypes.Warning, "Logging request has been cancelled.", GetRequest( id ), 5 );
            }
        }

        protected static void LogErrorCompleted( object sender, AsyncCompletedEventArgs e )
        {
            UpdateIsServiceAvailableHelper( e.Error );

            var logProxy = sender as EventLoggerServiceClient;
            logProxy.LogErrorCompleted -= new EventHandler<AsyncCompletedEventArgs>( LogErrorCompleted );
            logProxy.Abort();

            Guid id = new Guid( e.UserState.ToString() );

            // Successful log 
            if ( !e.Cancelled && e.Error == null )
            {
                DequeueRequest( id );
            }

            // Error in request
            else if ( e.Error != null )
            {
                // A failure is not logged again here, which stops errors from looping; the entry
                // remains pending.
                return;
            }

            // Request was cancelled so log a warning about it
            else if ( e.Cancelled )
            {
                Log( ClientEventTypes.Warning, "Logging request has been cancelled.", GetRequest( id ), 5 );
            }
        }

        #endregion

        #region Debug...

        protected static void DebugCompleted( object sender, AsyncCompletedEventArgs e )
        {
            UpdateIsServiceAvailableHelper( e.Error );

            var logProxy = sender as EventLoggerServiceClient;
            logProxy.DebugCompleted -= new EventHandler<AsyncCompletedEventArgs>( DebugCompleted );
            logProxy.Abort();

            Guid id = new Guid( e.UserState.ToString() );
            
            if ( !e.Cancelled && e.Error == null )
                DequeueRequest( id );
        }

        #endregion

        #endregion

        private static void UpdateIsServiceAvailableHelper( Exception e )
        {
            // Only a success marks the service up; failures leave the flag unchanged until the
            // next ping.
            if ( e == null )
                IsServiceAvailable = true;
        }
    }
}
