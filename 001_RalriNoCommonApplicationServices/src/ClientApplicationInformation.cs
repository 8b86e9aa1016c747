/*
 * Produces two text blocks for EventLogRequest's client details. One is a fixed one-line
 * application description, which serves as the fallback details delegate. The other lists every
 * method on the current call stack, one per frame.
 */
using System.Diagnostics;
using System.Text;

namespace RalriNo.Common.ApplicationServices
{
    public class ClientApplicationInformation
    {
        internal static string GetStackInformation()
        {
            var output = new StringBuilder();

            // The trace is captured inside this method, so its own frame comes first, followed by
            // each caller.
            var stackTrace = new StackTrace();
            var stackFrames = stackTrace.GetFrames();

            output.AppendLine( string.Empty );
            output.AppendLine( "Stack Information:" );
            output.AppendLine( string.Empty );

            foreach ( StackFrame stackFrame in stackFrames )
            {
                output.AppendLine( string.Empty );
                output.AppendFormat( "Method: {0}", stackFrame.GetMethod() );
                output.AppendLine( string.Empty );
            }

            return output.ToString();
        }

        [System.Security.SecuritySafeCritical]
        public static string GetDetails()
        {
            var details = new StringBuilder();

            details.AppendLine("Windows Phone Application");

            return details.ToString();
        }
    }
}
