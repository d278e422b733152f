/*
 * Searches, loads and saves secure messages in MongoDB. Search turns each non-empty filter field
 * into a case-insensitive regex, joins them with AND and returns one page of matches converted to
 * the API type. GetSecureMessage parses the id and throws when it is malformed or unknown.
 * SaveSecureMessage stamps the timestamps, builds the stored document and saves it under its own
 * Id. The lookup and the save go through a fresh SecureMessageDB instance rather than this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MongoDB.Bson;
using MongoDB.Driver;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.API.Base;
using jalneLin.Filing.DataLayer.MongoDB.Taxes.Model;
using API = jalneLin.Filing.CommonLayer.Data.API;
using SecureMessageModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes.SecureMessage;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes
{
    public class SecureMessageDB : DocumentList<SecureMessage>
    {
        #region Constructors

        public SecureMessageDB() : base(new SecureMessage()) { }

        #endregion

        #region Search

        /// <summary>
        /// Runs as an iterator: the collection is fetched and the query sent only when the caller
        /// starts enumerating, and each page is loaded fully with ToList before the first result is
        /// yielded.
        /// </summary>
        public IEnumerable<API.Taxes.SecureMessage> Search(jalneLin.Filing.CommonLayer.Data.Filter.Taxes.SecureMessage filter)
        {

            var collection = GetCollection();

            var builder = Builders<SecureMessage>.Filter;
            var filters = new List<FilterDefinition<SecureMessage>>();
            if (!filter.SentOn.IsNullOrEmpty())
            {
                // Regex.Escape makes the text match literally as a substring anywhere in the
                // field, so "a.b" finds only a literal dot, and the "i" option ignores case.
                var fil = new BsonRegularExpression(Regex.Escape(filter.SentOn), "i");
                filters.Add(builder.Regex("SentOn", fil));
            }
            if (!filter.From.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.From), "i");
                filters.Add(builder.Regex("From", fil));
            }
            if (!filter.Subject.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Subject), "i");
                filters.Add(builder.Regex("Subject", fil));
            }
            if (!filter.Body.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Body), "i");
                filters.Add(builder.Regex("Body", fil));
            }
            // With no criteria every message matches; the paging below is the same in both
            // branches.
            if (filters.Any())
            {
                var result = builder.And(filters);
                // PageNumber counts from zero: page 2 with PageSize 10 skips 20 documents and
                // returns the 21st to 30th.
                var secureMessages = collection.Find(result).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var secureMessage in secureMessages)
                    yield return new API.Taxes.SecureMessage(secureMessage.ToModel());
            }
            else
            {
                var secureMessages = collection.Find(_ => true).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var secureMessage in secureMessages)
                    yield return new API.Taxes.SecureMessage(secureMessage.ToModel());
            }
        }

        #endregion

        #region GetSecureMessage by id

        public SecureMessageModel GetSecureMessage(string soid)
        {
            if (ObjectId.TryParse(soid, out var objectId))
            {
                var secureMessageDb = new SecureMessageDB();
                var obj = secureMessageDb.GetDocument(objectId);
                if (obj == null)
                    throw new Exception($@"SecureMessage not found for ID {soid}");
                else
                    return obj.ToModel();
            }
            else
                throw new Exception(@"Invalid Soid");
        }

        #endregion

        #region Save SecureMessage

        public string SaveSecureMessage(SecureMessageModel value)
        {
            // CreatedOn is filled only when it is still unset, so saving again keeps the first
            // creation time. Both timestamps are set before the document is built, so they are
            // stored as well as set on the caller's model.
            if (value.CreatedOn == DateTime.MinValue)
                value.CreatedOn = DateTime.UtcNow;
            value.LastSavedOn = DateTime.UtcNow;
            var obj = new SecureMessage(value);
            var secureMessageDb = new SecureMessageDB();
            // The caller's model is given the document's Id, so its Soid matches both the id
            // passed to Save and the value returned.
            value.Soid = obj.Id.ToString();
            secureMessageDb.Save(obj, value.Soid);
            return obj.Id.ToString();
        }

        #endregion
    }
}
