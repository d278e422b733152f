/*
 * Queries and persists preparer records in a MongoDB collection obtained from the DocumentList
 * base. Search matches Name as a literal, case-insensitive substring and each of the four count
 * fields by exact value. It combines the supplied conditions with AND and pages the results.
 * GetPreparer resolves a string id to one stored document or throws, and SavePreparer timestamps a
 * model, stores it and returns its id.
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
    public class PreparerDB : DocumentList<Model.Preparer>
    {
        public PreparerDB() : base(new Model.Preparer())
        {
        }

        public IEnumerable<Preparer> Search(FilterTaxes.Preparer filter)
        {
            var collection = GetCollection();
            var builder = Builders<Model.Preparer>.Filter;
            var filters = new List<FilterDefinition<Model.Preparer>>();
            // A Name that StringHelper.IsNullOrEmpty accepts adds no condition, so it widens the
            // search rather than looking for empty names.
            if (!StringHelper.IsNullOrEmpty(filter.Name))
            {
                var regex = new BsonRegularExpression(Regex.Escape(filter.Name), "i");
                 filters.Add(builder.Regex("Name", regex));
            }
            // The quoted element names are matched against the stored fields exactly as written,
            // so an Eq on a name the documents lack matches no document.
            if (filter.IndivudalReturns != null)
            {
                filters.Add(builder.Eq("IndivudalReturns", filter.IndivudalReturns.Value));
            }
            if (filter.BusinessReturns != null)
            {
                filters.Add(builder.Eq("BusinessReturns", filter.BusinessReturns.Value));
            }
            if (filter.IndividualRejects != null)
            {
                filters.Add(builder.Eq("IndividualRejects", filter.IndividualRejects.Value));
            }
            if (filter.BusinessRejects != null)
            {
                filters.Add(builder.Eq("BusinessRejects", filter.BusinessRejects.Value));
            }
            if (filters.Any())
            {
                var combined = builder.And(filters);
                var items = collection.Find(combined).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                {
                    yield return new Preparer(item.ToModel());
                }
            }
            else
            {
                // An empty condition list falls back to matching every document, still limited to
                // the requested page.
                var items = collection.Find(_ => true).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                {
                    yield return new Preparer(item.ToModel());
                }
            }
        }
        public ModelTaxes.Preparer GetPreparer(string soid)
        {
            ObjectId id;
            // A string that is not a valid ObjectId skips the lookup and throws "Invalid Soid". A
            // valid id with no matching document throws the not-found error, which includes the
            // id.
            if (ObjectId.TryParse(soid, out id))
            {
                var db = new PreparerDB();
                var doc = db.GetDocument(id);
                if (doc == null)
                {
                    throw new Exception($"Preparer not found for ID { soid }");
                }

                return doc.ToModel();
            }
            throw new Exception("Invalid Soid");
        }
        public string SavePreparer(ModelTaxes.Preparer value)
        {
            // Only an unset CreatedOn of DateTime.MinValue is replaced, so a preparer that has
            // been saved before keeps its creation time.
            if (value.CreatedOn == DateTime.MinValue)
            {
                value.CreatedOn = DateTime.UtcNow;
            }
            value.LastSavedOn = DateTime.UtcNow;
            var doc = new Model.Preparer(value);
            var db = new PreparerDB();
            // The model receives the document's id before Save runs, so the caller's object and
            // the returned string both carry the stored id.
            value.Soid = doc.Id.ToString();
            db.Save(doc, value.Soid);
            return doc.Id.ToString();
        }
    }
}
