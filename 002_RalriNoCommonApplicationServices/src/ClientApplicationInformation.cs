/*
 * Builds plain-text diagnostic reports: one lists the frames of the current call stack, and the
 * other describes the running application through its application identity, when there is one, and
 * its base directory.
 */
namespace RalriNo.Common.ApplicationServices
{
    using System;
    using System.Diagnostics;
    using System.Security;
    using System.Text;
    using System.Security.Permissions;
    
    public class ClientApplicationInformation
    {
        /// <summary>
        /// Each frame adds a method and line pair, starting with this method's own frame;
        /// StackTrace is created without file information, so the line number may read 0.
        /// </summary>
        internal static string GetStackInformation()
        {
            var sb = new StringBuilder();
            var stackTrace = new StackTrace();
            var stackFrames = stackTrace.GetFrames();

            sb.AppendLine(string.Empty);
            sb.AppendLine("Stack Information:");
            sb.AppendLine(string.Empty);

            foreach (var stackFrame in stackFrames)
            {
                // AppendFormat adds no line break, so each entry is preceded by an empty line to
                // keep the entries apart.
                sb.AppendLine(string.Empty);
                sb.AppendFormat("Method: {0}", stackFrame.GetMethod());
                sb.AppendLine(string.Empty);
                sb.AppendFormat("Line: {0}", stackFrame.GetFileLineNumber());
            }

            return sb.ToString();
        }
        
        [SecuritySafeCritical]
        public static string GetDetails()
        {
            var sb = new StringBuilder();

            sb.AppendLine("Desktop Application:");

            // When the domain has no application identity, the name line is left out and only the
            // base directory is reported.
            if (AppDomain.CurrentDomain.ApplicationIdentity != null)
            {
                sb.AppendFormat(
                    "Application Name: {0}",
                    AppDomain.CurrentDomain.ApplicationIdentity.FullName);
                sb.AppendLine(string.Empty);
            }

            sb.AppendFormat("Base Directory: {0}", AppDomain.CurrentDomain.BaseDirectory);
            sb.AppendLine(string.Empty);

            return sb.ToString();
        }
    }
}
