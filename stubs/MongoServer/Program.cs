// Stand-in for a MongoDB server, for the tests, the example and the README's run: no MongoDB
// server can be had on these machines. It keeps its data in memory and answers only what
// jalneLin.Filing.DataLayer.MongoDB sends through MongoDB.Driver (see MongoServer.cs).
using System;
using System.Threading;

namespace MongoStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new MongoServer(args.Length > 0 ? int.Parse(args[0]) : 27017);
            server.Start();
            Console.WriteLine($"MongoDB stand-in listening on 127.0.0.1:{server.Port}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
