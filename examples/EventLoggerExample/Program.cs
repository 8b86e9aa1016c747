// Example of RalriNo.Common.ApplicationServices: each line read from standard input is logged
// through EventLogger to the EventLoggerService that App.config names.
namespace EventLoggerExample
{
    using System;
    using System.Threading;
    using RalriNo.Common.ApplicationServices;

    public static class Program
    {
        public static void Main()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(new[] { ' ' }, 2);
                var text = words.Length > 1 ? words[1] : string.Empty;

                switch (words[0])
                {
                    case "debug": EventLogger.Debug(text); break;
                    case "info": EventLogger.LogInformation(text); break;
                    case "warning": EventLogger.LogWarning(text); break;
                    case "error":
                        try
                        {
                            throw new InvalidOperationException(text);
                        }
                        catch (InvalidOperationException ex)
                        {
                            EventLogger.LogError(ex);
                        }
                        break;
                    case "details": EventLogger.RegisterGetApplicationDetailsDelegate(() => text); break;
                    case "": break;
                    default: Console.WriteLine("usage: debug|info|warning|error|details TEXT"); break;
                }
            }

            // Entries are sent in the background; give them a few seconds before exiting.
            Thread.Sleep(TimeSpan.FromSeconds(5));
        }
    }
}
