using System;
using System.Threading;
using MongoStandIn;
using Xunit;

namespace Filing.Tests
{
    /// <summary>
    /// Runs the stubs/ MongoDB stand-in in-process on a free port for every test class.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private static int _databases;
        private readonly MongoServer _server = new MongoServer(0);

        public StandIn()
        {
            _server.Start();
        }

        /// <summary>
        /// Points FILING_MONGODB at the stand-in, with a database that no other test uses.
        /// </summary>
        public void UseNewDatabase()
        {
            var database = "test" + Interlocked.Increment(ref _databases);
            Environment.SetEnvironmentVariable("FILING_MONGODB", $"mongodb://127.0.0.1:{_server.Port}/{database}");
        }

        public void Dispose()
        {
            _server.Stop();
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandIn> { }
}
