/*
 * Adds client-side construction to the serializable log request. Every public constructor routes
 * to the three-argument one. That constructor picks a details delegate, copies the exception's
 * message, stack trace and type into string properties, and builds ClientDetails as one text
 * report. Only these strings and the report are serialized; the Exception object itself is not.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text;

namespace RalriNo.Common.ApplicationServices.EventsProxy
{
    public partial class EventLogRequest
    {
        private Exception _exception;
        /// <summary>
        /// IgnoreDataMember keeps the Exception object out of serialization, so the copied strings
        /// carry its data.
        /// </summary>
        [IgnoreDataMember]
        public Exception Exception
        {
            get { return _exception; }
            // The setter is private, so the three exception strings are set only through the
            // constructor. A null exception sets them to empty strings instead of leaving them
            // null.
            private set
            {
                _exception = value;

                if ( value != null )
                {
                    ExceptionMessage    = value.Message;
                    ExceptionStackTrace = value.StackTrace;
                    ExceptionType       = value.GetType().ToString();
                }
                else
                {
                    ExceptionMessage = string.Empty;
                    ExceptionStackTrace = string.Empty;
                    ExceptionType = string.Empty;
                }
            }
        }

        /// <summary>
        /// UpdateDetails calls this once per request. After any public constructor runs it is
        /// non-null, because a null argument falls back to GetDetails.
        /// </summary>
        private Func<string> _getApplicationDetails = null;

        #region Constructors

        private EventLogRequest() { }

        public EventLogRequest( string details )
            : this( details, null, null )
        { }

        public EventLogRequest( string details, Func<string> getApplicationDetails )
            : this( details, null, getApplicationDetails )
        { }

        public EventLogRequest( string details, Exception ex )
            : this( details, ex, null )
        { }

        public EventLogRequest( string details, Exception ex, Func<string> getApplicationDetails )
        {
            // This must be assigned before UpdateDetails, which calls the delegate without a null
            // check.
            _getApplicationDetails = getApplicationDetails ?? ClientApplicationInformation.GetDetails;

            // Assigning through the property rather than the field fills the three exception
            // strings.
            Exception = ex;


            UpdateDetails( details, ex );
        }

        #endregion

        private void UpdateDetails( string details, Exception ex )
        {
            // Sections are added in order: additional details (skipped when null or empty),
            // application details, the stack listing, then the exception and each inner exception
            // down the chain. For example, an exception wrapping one inner exception yields one
            // Client Exception Details block followed by one Inner Exception block.
            var fullDetails = new StringBuilder();

            // Additional details
            if ( !string.IsNullOrEmpty( details ) )
            {
                fullDetails.AppendLine( "Additional Details:" );
                fullDetails.AppendLine( details );
            }

            // Application details
            fullDetails.AppendLine( "Client Application Details:" );
            fullDetails.AppendLine( _getApplicationDetails() );
            
            // Stack information 
            fullDetails.AppendLine( ClientApplicationInformation.GetStackInformation() );

            // Additional client exceptipon details
            if ( ex != null )
            {
                fullDetails.AppendLine( "Client Exception Details:" );
                fullDetails.AppendLine( string.Empty );
                fullDetails.AppendLine( "Exception Type: " + ex.GetType() );
                fullDetails.AppendLine( "Message: " + ex.Message );
                fullDetails.AppendLine( "Stack Trace: " );
                fullDetails.AppendLine( ex.StackTrace );

                var innerException = ex.InnerException;
                while ( innerException != null )
                {
                    fullDetails.AppendLine( string.Empty );
                    fullDetails.AppendLine( "Inner Exception: " );
                    fullDetails.AppendLine( "Exception Type: " + innerException.GetType() );
                    fullDetails.AppendLine( "Message: " + innerException.Message );
                    fullDetails.AppendLine( "Stack Trace: " );
                    fullDetails.AppendLine( innerException.StackTrace );

                    innerException = innerException.InnerException;
                }
            }

            // ClientDetails is assigned once at the end, so PropertyChanged fires a single time
            // for the whole report.
            ClientDetails = fullDetails.ToString();
        }
    }
}
