/*
 * Reads and writes list-data records in a MongoDB collection reached through the DocumentList
 * base. Search turns each filled text field of the filter into a literal, case-insensitive
 * substring match and Sequence into an exact match. It joins these conditions with AND, returns
 * one page of results and wraps each stored document's model in the API-layer ListData type.
 * GetListData parses a string id and loads one document, throwing when the id is malformed or no
 * document is found. SaveListData stamps the timestamps, builds a stored document from the model,
 * copies that document's id onto the model and saves it under that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.API.Taxes;
using FilterTaxes = jalneLin.Filing.CommonLayer.Data.Filter.Taxes;
using ModelTaxes = jalneLin.Filing.CommonLayer.Data.Model.Taxes;
using MongoDB.Bson;
using MongoDB.Driver;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes
{
    public class ListDataDB : DocumentList<Model.ListData>
    {
        public ListDataDB() : base(new Model.ListData())
        {
        }

        /// <summary>
        /// Search is an iterator, so the collection is not queried until the caller starts
        /// enumerating. Each page is then read in full by ToList before the first item is yielded.
        /// </summary>
        public IEnumerable<ListData> Search(FilterTaxes.ListData filter)
        {
            var collection = GetCollection();
            var builder = Builders<Model.ListData>.Filter;
            var filters = new List<FilterDefinition<Model.ListData>>();
            if (!StringHelper.IsNullOrEmpty(filter.ListName))
            {
                // Regex.Escape makes the text literal, so a filter of "a.b" matches only a real
                // dot. The unanchored pattern matches it anywhere in the field, ignoring case.
                var regex = new BsonRegularExpression(Regex.Escape(filter.ListName), "i");
                 filters.Add(builder.Regex("ListName", regex));
            }
            if (filter.Sequence != null)
            {
                filters.Add(builder.Eq("Sequence", filter.Sequence.Value));
            }
            if (!StringHelper.IsNullOrEmpty(filter.Value))
            {
                var regex = new BsonRegularExpression(Regex.Escape(filter.Value), "i");
                 filters.Add(builder.Regex("Value", regex));
            }
            if (!StringHelper.IsNullOrEmpty(filter.Label))
            {
                var regex = new BsonRegularExpression(Regex.Escape(filter.Label), "i");
                 filters.Add(builder.Regex("Label", regex));
            }
            if (!StringHelper.IsNullOrEmpty(filter.Comment))
            {
                var regex = new BsonRegularExpression(Regex.Escape(filter.Comment), "i");
                 filters.Add(builder.Regex("Comment", regex));
            }
            if (filters.Any())
            {
                var combined = builder.And(filters);
                // Paging is zero-based: PageNumber 2 with PageSize 20 skips 40 documents and
                // returns at most the 41st to 60th.
                var items = collection.Find(combined).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                {
                    yield return new ListData(item.ToModel());
                }
            }
            else
            {
                var items = collection.Find(_ => true).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                {
                    yield return new ListData(item.ToModel());
                }
            }
        }
        public ModelTaxes.ListData GetListData(string soid)
        {
            ObjectId id;
            if (ObjectId.TryParse(soid, out id))
            {
                var db = new ListDataDB();
                var doc = db.GetDocument(id);
                if (doc == null)
                {
                    throw new Exception($"ListData not found for ID { soid }");
                }

                return doc.ToModel();
            }
            throw new Exception("Invalid Soid");
        }
        public string SaveListData(ModelTaxes.ListData value)
        {
            if (value.CreatedOn == DateTime.MinValue)
            {
                value.CreatedOn = DateTime.UtcNow;
            }
            value.LastSavedOn = DateTime.UtcNow;
            var doc = new Model.ListData(value);
            var db = new ListDataDB();
            value.Soid = doc.Id.ToString();
            db.Save(doc, value.Soid);
            return doc.Id.ToString();
        }
    }
}
