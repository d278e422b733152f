using System;
using System.Threading;
using jalneLin.Filing.CommonLayer.Data.Model;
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

    public static class Records
    {
        /// <summary>
        /// Everything must come back as saved: CreatedOn to the millisecond that MongoDB keeps, and
        /// LastSavedOn not at all, as ToModel does not read it back.
        /// </summary>
        public static void AssertStored(Model saved, Model got)
        {
            Assert.Equal(saved.Soid, got.Soid);
            Assert.Equal(saved.CreatedOn, got.CreatedOn, TimeSpan.FromMilliseconds(1));
            got.CreatedOn = saved.CreatedOn;
            got.LastSavedOn = saved.LastSavedOn;
            Assert.Equivalent(saved, got, strict: true);
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandIn> { }
}
