/*
 * Handles report records in a MongoDB collection from the DocumentList base. Search filters by
 * Name and RunOn as literal, case-insensitive substrings, combines whatever is supplied with AND
 * and returns one page of results as API Report objects. GetReport loads a single report by string
 * id. SaveReport stamps timestamps, stores the report and returns its id.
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
    public class ReportDB : DocumentList<Model.Report>
    {
        public ReportDB() : base(new Model.Report())
        {
        }

        public IEnumerable<Report> Search(FilterTaxes.Report filter)
        {
            var collection = GetCollection();
            var builder = Builders<Model.Report>.Filter;
            var filters = new List<FilterDefinition<Model.Report>>();
            if (!StringHelper.IsNullOrEmpty(filter.Name))
            {
                var regex = new BsonRegularExpression(Regex.Escape(filter.Name), "i");
                 filters.Add(builder.Regex("Name", regex));
            }
            if (!StringHelper.IsNullOrEmpty(filter.RunOn))
            {
                // RunOn is filtered as text, matched anywhere in the stored value ignoring case,
                // not as a date range.
                var regex = new BsonRegularExpression(Regex.Escape(filter.RunOn), "i");
                 filters.Add(builder.Regex("RunOn", regex));
            }
            if (filters.Any())
            {
                var combined = builder.And(filters);
                // Skip receives PageNumber times PageSize, so page 0 starts at the first match,
                // and PageNumber 1 with PageSize 10 starts at the 11th.
                var items = collection.Find(combined).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                {
                    yield return new Report(item.ToModel());
                }
            }
            else
            {
                var items = collection.Find(_ => true).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                {
                    yield return new Report(item.ToModel());
                }
            }
        }
        public ModelTaxes.Report GetReport(string soid)
        {
            ObjectId id;
            if (ObjectId.TryParse(soid, out id))
            {
                // The lookup goes through a new ReportDB instance rather than this one, and the
                // document found is converted with ToModel before returning.
                var db = new ReportDB();
                var doc = db.GetDocument(id);
                if (doc == null)
                {
                    throw new Exception($"Report not found for ID { soid }");
                }

                return doc.ToModel();
            }
            throw new Exception("Invalid Soid");
        }
        public string SaveReport(ModelTaxes.Report value)
        {
            if (value.CreatedOn == DateTime.MinValue)
            {
                value.CreatedOn = DateTime.UtcNow;
            }
            value.LastSavedOn = DateTime.UtcNow;
            var doc = new Model.Report(value);
            var db = new ReportDB();
            value.Soid = doc.Id.ToString();
            // Soid is set from doc.Id before Save, and the returned string is read from doc.Id
            // again after it.
            db.Save(doc, value.Soid);
            return doc.Id.ToString();
        }
    }
}
