// Stand-in for a MongoDB server (see Program.cs): the wire protocol on 127.0.0.1, with databases
// and collections in memory. It answers the handshake, find and update commands, and matches
// filters of equality, regular expressions and $and; any other command fails with code 59.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoStandIn
{
    public class MongoServer
    {
        private const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;

        private readonly TcpListener _listener;
        private readonly ConcurrentDictionary<string, List<BsonDocument>> _collections = new ConcurrentDictionary<string, List<BsonDocument>>();
        private readonly ConcurrentDictionary<TcpClient, bool> _clients = new ConcurrentDictionary<TcpClient, bool>();
        private int _connectionId;

        public int Port { get; private set; }

        /// <summary>
        /// Port 0 takes a free port, read from Port after Start.
        /// </summary>
        public MongoServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            _listener.Stop();
            foreach (var client in _clients.Keys) client.Close();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _clients[client] = true;
                var id = Interlocked.Increment(ref _connectionId);
                _ = Task.Run(() => Serve(client, id));
            }
        }

        private void Serve(TcpClient client, int connectionId)
        {
            try
            {
                using var stream = client.GetStream();
                var reader = new BinaryReader(stream);
                var writer = new BinaryWriter(stream);
                while (true)
                {
                    var length = reader.ReadInt32();
                    var requestId = reader.ReadInt32();
                    reader.ReadInt32(); // responseTo
                    var opCode = reader.ReadInt32();
                    var body = new BinaryReader(new MemoryStream(reader.ReadBytes(length - 16)));
                    if (opCode == OpQuery)
                    {
                        body.ReadInt32(); // flags
                        ReadCString(body); // full collection name
                        body.ReadInt64(); // skip and count
                        var reply = Handle(ReadDocument(body), connectionId).ToBson();
                        WriteHeader(writer, 36 + reply.Length, requestId, OpReply);
                        writer.Write(0); // responseFlags
                        writer.Write(0L); // cursorID
                        writer.Write(0); // startingFrom
                        writer.Write(1); // numberReturned
                        writer.Write(reply);
                    }
                    else if (opCode == OpMsg)
                    {
                        body.ReadUInt32(); // flagBits
                        var command = ReadSections(body);
                        var reply = Handle(command, connectionId).ToBson();
                        WriteHeader(writer, 21 + reply.Length, requestId, OpMsg);
                        writer.Write(0u);
                        writer.Write((byte)0);
                        writer.Write(reply);
                    }
                    else throw new InvalidDataException("Unsupported opCode " + opCode);
                    writer.Flush();
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidDataException)
            {
                // The driver closed the connection, the server stopped, or the message is not one
                // that this stand-in reads.
            }
            finally
            {
                _clients.TryRemove(client, out _);
                client.Close();
            }
        }

        private static void WriteHeader(BinaryWriter writer, int length, int responseTo, int opCode)
        {
            writer.Write(length);
            writer.Write(0); // requestID
            writer.Write(responseTo);
            writer.Write(opCode);
        }

        /// <summary>
        /// The kind-0 section is the command; each kind-1 section's documents are added to it as an
        /// array under the section's identifier.
        /// </summary>
        private static BsonDocument ReadSections(BinaryReader body)
        {
            var command = new BsonDocument();
            var payloads = new BsonDocument();
            while (body.BaseStream.Position < body.BaseStream.Length)
            {
                if (body.ReadByte() == 0)
                {
                    command = ReadDocument(body);
                    continue;
                }
                var end = body.BaseStream.Position + body.ReadInt32();
                var documents = new BsonArray();
                payloads[ReadCString(body)] = documents;
                while (body.BaseStream.Position < end) documents.Add(ReadDocument(body));
            }
            return command.Merge(payloads);
        }

        private static BsonDocument ReadDocument(BinaryReader body)
        {
            var size = body.ReadInt32();
            body.BaseStream.Position -= 4;
            return BsonSerializer.Deserialize<BsonDocument>(body.ReadBytes(size));
        }

        private static string ReadCString(BinaryReader body)
        {
            var bytes = new List<byte>();
            for (var b = body.ReadByte(); b != 0; b = body.ReadByte()) bytes.Add(b);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        private BsonDocument Handle(BsonDocument command, int connectionId)
        {
            switch (command.GetElement(0).Name.ToLowerInvariant())
            {
                case "ismaster":
                case "hello":
                    return new BsonDocument
                    {
                        { "ismaster", true }, { "isWritablePrimary", true }, { "helloOk", true },
                        { "minWireVersion", 0 }, { "maxWireVersion", 21 },
                        { "maxBsonObjectSize", 16777216 }, { "maxMessageSizeBytes", 48000000 }, { "maxWriteBatchSize", 100000 },
                        { "localTime", DateTime.UtcNow }, { "connectionId", connectionId }, { "ok", 1.0 }
                    };
                case "find":
                    return Find(command);
                case "update":
                    return Update(command);
                default:
                    // Commands such as insert, delete, count or aggregate end here with code 59,
                    // which a real MongoDB server gives only for names it does not know.
                    return new BsonDocument { { "ok", 0.0 }, { "errmsg", "no such command: '" + command.GetElement(0).Name + "'" }, { "code", 59 }, { "codeName", "CommandNotFound" } };
            }
        }

        private List<BsonDocument> Collection(BsonDocument command, out string ns)
        {
            ns = command["$db"].AsString + "." + command[0].AsString;
            return _collections.GetOrAdd(ns, _ => new List<BsonDocument>());
        }

        private BsonDocument Find(BsonDocument command)
        {
            var collection = Collection(command, out var ns);
            var filter = command.GetValue("filter", new BsonDocument()).AsBsonDocument;
            var skip = command.GetValue("skip", 0).ToInt32();
            var limit = Math.Abs(command.GetValue("limit", 0).ToInt32());
            BsonArray batch;
            lock (collection)
            {
                var found = collection.Where(document => Matches(document, filter)).Skip(skip);
                // Sort, projection and batchSize are ignored, and every match is sent in
                // firstBatch with cursor id 0. A real server sorts, projects and may keep a cursor
                // open for getMore.
                batch = new BsonArray((limit == 0 ? found : found.Take(limit)).Select(document => document.DeepClone()));
            }
            return new BsonDocument
            {
                { "cursor", new BsonDocument { { "firstBatch", batch }, { "id", 0L }, { "ns", ns } } },
                { "ok", 1.0 }
            };
        }

        /// <summary>
        /// Each update replaces the first matching document with u, or inserts u where none
        /// matches and upsert is set.
        /// </summary>
        private BsonDocument Update(BsonDocument command)
        {
            var collection = Collection(command, out _);
            int matched = 0, modified = 0;
            var upserted = new BsonArray();
            var updates = command["updates"].AsBsonArray;
            lock (collection)
            {
                for (var index = 0; index < updates.Count; index++)
                {
                    var update = updates[index].AsBsonDocument;
                    var query = update["q"].AsBsonDocument;
                    var replacement = update["u"].AsBsonDocument.DeepClone().AsBsonDocument;
                    // The first match is replaced by u as it stands, even if u holds operators
                    // such as $set, and multi is ignored. A real server applies such operators to
                    // the named fields and can update every match.
                    var position = collection.FindIndex(document => Matches(document, query));
                    if (position >= 0)
                    {
                        replacement["_id"] = collection[position]["_id"];
                        matched++;
                        if (!replacement.Equals(collection[position])) modified++;
                        collection[position] = replacement;
                    }
                    else if (update.GetValue("upsert", false).ToBoolean())
                    {
                        if (!replacement.Contains("_id")) replacement["_id"] = query.GetValue("_id", ObjectId.GenerateNewId());
                        collection.Add(replacement);
                        matched++;
                        upserted.Add(new BsonDocument { { "index", index }, { "_id", replacement["_id"] } });
                    }
                }
            }
            var reply = new BsonDocument { { "n", matched }, { "nModified", modified } };
            if (upserted.Count > 0) reply["upserted"] = upserted;
            reply["ok"] = 1.0;
            return reply;
        }

        private static bool Matches(BsonDocument document, BsonDocument filter)
        {
            // Names are looked up literally, so a dotted path such as a.b never reaches an
            // embedded field. Operators other than $and and $regex, such as $gt or $in, are
            // compared as plain values. A real server evaluates both.
            return filter.All(criterion => criterion.Name == "$and"
                ? criterion.Value.AsBsonArray.All(part => Matches(document, part.AsBsonDocument))
                : Matches(document.GetValue(criterion.Name, BsonNull.Value), criterion.Value));
        }

        /// <summary>
        /// A regular expression matches strings, with i for IgnoreCase; numbers are equal by value
        /// whatever their BSON type; anything else must be equal.
        /// </summary>
        private static bool Matches(BsonValue value, BsonValue condition)
        {
            string pattern = null, options = "";
            if (condition is BsonRegularExpression regex)
            {
                pattern = regex.Pattern;
                options = regex.Options;
            }
            else if (condition is BsonDocument operators && operators.Contains("$regex"))
            {
                var given = operators["$regex"];
                pattern = given.IsBsonRegularExpression ? given.AsBsonRegularExpression.Pattern : given.AsString;
                options = given.IsBsonRegularExpression ? given.AsBsonRegularExpression.Options : "";
                options += operators.GetValue("$options", "").AsString;
            }
            // Only the i option counts here; a real server also applies m, s and x.
            if (pattern != null)
                return value.IsString && Regex.IsMatch(value.AsString, pattern, options.Contains('i') ? RegexOptions.IgnoreCase : RegexOptions.None);
            if (value.IsNumeric && condition.IsNumeric)
                return value.ToDouble() == condition.ToDouble();
            // A field holding an array matches only when the whole array equals the condition,
            // while a real server also matches when any single element does.
            return value.Equals(condition);
        }
    }
}
