using System;
using System.Collections.Concurrent;
using MongoDB.Bson;
using MongoDB.Driver;

namespace jalneLin.Filing.DataLayer.MongoDB
{
    /// <summary>
    /// Base of every repository: one collection, named after the document type, in the database
    /// that the FILING_MONGODB connection string names.
    /// </summary>
    public class DocumentList<T> where T : BaseObject
    {
        private static readonly ConcurrentDictionary<string, MongoClient> Clients = new ConcurrentDictionary<string, MongoClient>();

        private readonly IMongoCollection<T> _Collection;

        public DocumentList(T document)
        {
            var url = new MongoUrl(Environment.GetEnvironmentVariable("FILING_MONGODB") ?? "mongodb://localhost:27017/Filing");
            // One client serves every database on the same server and options.
            var server = new MongoUrlBuilder(url.ToString()) { DatabaseName = null }.ToMongoUrl();
            var client = Clients.GetOrAdd(server.ToString(), _ => new MongoClient(server));
            _Collection = client.GetDatabase(url.DatabaseName).GetCollection<T>(document.GetType().Name);
        }

        public IMongoCollection<T> GetCollection()
        {
            return _Collection;
        }

        /// <summary>
        /// The stored document with that id, or null.
        /// </summary>
        public T GetDocument(ObjectId id)
        {
            return _Collection.Find(Builders<T>.Filter.Eq("_id", id)).FirstOrDefault();
        }

        /// <summary>
        /// Replaces the document stored under soid, inserting it where none is.
        /// </summary>
        public void Save(T document, string soid)
        {
            _Collection.ReplaceOne(Builders<T>.Filter.Eq("_id", new ObjectId(soid)), document, new ReplaceOptions { IsUpsert = true });
        }
    }
}
