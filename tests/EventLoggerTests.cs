namespace RalriNo.Common.ApplicationServices.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using RalriNo.Common.ApplicationServices.EventsProxy;
    using Xunit;
    using Received = System.Tuple<string, EventLoggerStandIn.EventLogRequest>;

    /// <summary>
    /// Hosts the stand-in service at the address of the client endpoint in App.config.
    /// </summary>
    public sealed class StandInServiceFixture : IDisposable
    {
        public readonly ConcurrentQueue<Received> Received = new ConcurrentQueue<Received>();
        /// <summary>
        /// One service instance across every Stop and Start, so the subscription made in the
        /// constructor keeps feeding the queue after a restart.
        /// </summary>
        private readonly EventLoggerStandIn.EventLoggerService service = new EventLoggerStandIn.EventLoggerService();
        private ServiceHost host;

        public StandInServiceFixture()
        {
            this.service.Received += (operation, request) => this.Received.Enqueue(Tuple.Create(operation, request));
            this.Start();
        }

        public void Start()
        {
            // A client is built only to read the configured endpoint address, so the host listens
            // exactly where a default-constructed client connects.
            var address = new EventLoggerServiceClient().Endpoint.Address.Uri.ToString();
            // A new host on each Start, because a closed ServiceHost cannot be opened again.
            this.host = EventLoggerStandIn.EventLoggerService.Open(this.service, address);
        }

        public void Stop()
        {
            this.host.Close();
        }

        public void Dispose()
        {
            this.Stop();
        }
    }

    /// <summary>
    /// A subclass of EventLogger, so the tests reach its protected members.
    /// </summary>
    public class EventLoggerTests : EventLogger, IClassFixture<StandInServiceFixture>
    {
        private readonly StandInServiceFixture service;

        public EventLoggerTests(StandInServiceFixture service)
        {
            this.service = service;
        }

        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Polls every 50 ms; the assertion fails the test once 30 seconds have passed
                // without the condition holding.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Thread.Sleep(50);
            }
        }

        private Received WaitForEntry(string message)
        {
            Received entry = null;
            // The lambda stores the match it found, so the entry from the successful check is
            // returned. Matching is by message only, which is why tests use Unique.
            WaitFor(() => (entry = this.service.Received.FirstOrDefault(r => r.Item2.Message == message)) != null);
            return entry;
        }

        private static string Unique(string text)
        {
            // The GUID suffix keeps a test from matching an entry logged by another test into the
            // shared queue.
            return text + " " + Guid.NewGuid();
        }

        [Fact]
        public void DebugSendsADebugEntryWithTheStack()
        {
            var message = Unique("debug");
            EventLogger.Debug(message);

            var request = this.WaitForEntry(message).Item2;
            Assert.Equal(EventLoggerStandIn.ClientEventTypes.Debug, request.EventType);
            // Debug entries carry a stack dump that names the calling test method.
            Assert.Contains("Stack Information:", request.ClientDetails);
            Assert.Contains("DebugSendsADebugEntryWithTheStack", request.ClientDetails);
            // An entry without an exception is expected to hold an empty ExceptionType, not null.
            Assert.Equal(string.Empty, request.ExceptionType);
        }

        [Fact]
        public void LogInformationSendsAnInformationEntry()
        {
            var message = Unique("information");
            EventLogger.LogInformation(message);

            var request = this.WaitForEntry(message).Item2;
            Assert.Equal(EventLoggerStandIn.ClientEventTypes.Information, request.EventType);
            // Without a source or detail code, the entry holds null and 0.
            Assert.Null(request.EventSource);
            Assert.Equal(0, request.EventDetailCode);
        }

        [Fact]
        public void LogWarningSendsItsSourceAndDetailCode()
        {
            var message = Unique("warning");
            EventLogger.LogWarning(message, "the source", 42);

            var request = this.WaitForEntry(message).Item2;
            Assert.Equal(EventLoggerStandIn.ClientEventTypes.Warning, request.EventType);
            Assert.Equal("the source", request.EventSource);
            Assert.Equal(42, request.EventDetailCode);
        }

        [Fact]
        public void LogErrorSendsTheExceptionAndItsInnerExceptions()
        {
            var message = Unique("error");
            try
            {
                throw new InvalidOperationException(message, new ArgumentException("the inner cause"));
            }
            catch (InvalidOperationException ex)
            {
                EventLogger.LogError(ex);
            }

            var entry = this.WaitForEntry(message);
            // Errors go through the LogError operation, not Log.
            Assert.Equal("LogError", entry.Item1);
            Assert.Equal(EventLoggerStandIn.ClientEventTypes.Error, entry.Item2.EventType);
            Assert.Equal(typeof(InvalidOperationException).FullName, entry.Item2.ExceptionType);
            Assert.Equal(message, entry.Item2.ExceptionMessage);
            Assert.Contains("Client Exception Details:", entry.Item2.ClientDetails);
            // Inner exceptions are expected to be written into ClientDetails, with their messages.
            Assert.Contains("Inner Exception: ", entry.Item2.ClientDetails);
            Assert.Contains("Message: the inner cause", entry.Item2.ClientDetails);
        }

        [Fact]
        public void ApplicationDetailsAreTheDefaultUntilADelegateIsRegistered()
        {
            var before = Unique("default details");
            var after = Unique("registered details");
            try
            {
                EventLogger.LogInformation(before);
                Assert.Contains(ClientApplicationInformation.GetDetails(), this.WaitForEntry(before).Item2.ClientDetails);

                EventLogger.RegisterGetApplicationDetailsDelegate(() => "Registered application");
                // Passing null is expected to leave the earlier delegate in place, since the next
                // entry must still contain "Registered application".
                EventLogger.RegisterGetApplicationDetailsDelegate(null);
                EventLogger.LogInformation(after);
                var details = this.WaitForEntry(after).Item2.ClientDetails;
                Assert.Contains("Client Application Details:" + Environment.NewLine + "Registered application", details);
                Assert.DoesNotContain(ClientApplicationInformation.GetDetails(), details);
            }
            finally
            {
                // Restores the default delegate so later tests, which share EventLogger's static
                // state, see the default details again.
                EventLogger.RegisterGetApplicationDetailsDelegate(ClientApplicationInformation.GetDetails);
            }
        }

        [Fact]
        public void EntriesQueuedWhileTheServiceIsDownAreSentAfterASuccessfulPing()
        {
            var information = Unique("queued information");
            var error = Unique("queued error");

            this.service.Stop();
            try
            {
                // A failed ping marks the service down.
                CheckServiceIsAvailable();
                // The flag is awaited rather than read at once, as the ping's result may arrive
                // after the call returns.
                WaitFor(() => !IsServiceAvailable);

                EventLogger.LogInformation(information);
                EventLogger.LogError(new InvalidOperationException(error));
                // Gives any background sending time to happen, so the assertions below show that
                // the entries were held in PendingRequests, not sent.
                Thread.Sleep(500);
                // ToArray takes a snapshot to search while background work may change the
                // collection.
                Assert.Contains(PendingRequests.ToArray(), r => r.Message == information);
                Assert.Contains(PendingRequests.ToArray(), r => r.Message == error);
                Assert.DoesNotContain(this.service.Received, r => r.Item2.Message == information || r.Item2.Message == error);
            }
            finally
            {
                // Restarted in finally so the other tests still have a host if an assertion above
                // fails.
                this.service.Start();
            }

            // A successful ping is expected to send the held entries: information through Log and
            // the error through LogError.
            CheckServiceIsAvailable();

            Assert.Equal("Log", this.WaitForEntry(information).Item1);
            Assert.Equal("LogError", this.WaitForEntry(error).Item1);
            // Sent entries must leave PendingRequests, and the successful ping must mark the
            // service available again.
            WaitFor(() => !PendingRequests.ToArray().Any(r => r.Message == information || r.Message == error));
            Assert.True(IsServiceAvailable);
        }
    }
}
