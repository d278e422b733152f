/*
 * Reads and writes check documents through the DocumentList base. Search turns each filled field
 * of a filter into a condition, joins the conditions with And, and returns one page of results as
 * API checks. GetCheck parses a string id and loads one document. SaveCheck stamps the timestamps,
 * converts the value to a stored Check and saves it under that Check's id.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using API = jalneLin.Filing.CommonLayer.Data.API.Taxes;
using jalneLin.Filing.CommonLayer.Data.Filter;
using jalneLin.Filing.DataLayer.MongoDB.Taxes.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes
{
    public class CheckDB : DocumentList<Model.Check>
    {
        public CheckDB() : base(new Model.Check())
        {
        }

        /// <summary>
        /// Because this method uses yield, no query runs until the caller enumerates the result.
        /// </summary>
        public IEnumerable<API.Check> Search(CommonLayer.Data.Filter.Taxes.Check filter)
        {
            var collection = GetCollection();
            var withFilter = Builders<Model.Check>.Filter;
            List<FilterDefinition<Model.Check>> filters = new();
            if (!filter.Recipient.IsNullOrEmpty())
            {
                // Recipient, Status and SentOn match as case-insensitive substrings. Regex.Escape
                // makes the input literal, so "a.b" matches only the text a.b and not a, any
                // character, then b.
                var recipientPattern = new BsonRegularExpression(Regex.Escape(filter.Recipient), "i");
                filters.Add(withFilter.Regex("Recipient", recipientPattern));
            }
            if (filter.Amount != null)
            {
                // Amount must match exactly. A null Amount adds no condition.
                filters.Add(withFilter.Eq("Amount", filter.Amount.Value));
            }
            if (!filter.Status.IsNullOrEmpty())
            {
                var statusPattern = new BsonRegularExpression(Regex.Escape(filter.Status), "i");
                filters.Add(withFilter.Regex("Status", statusPattern));
            }
            if (!filter.SentOn.IsNullOrEmpty())
            {
                var sentOnPattern = new BsonRegularExpression(Regex.Escape(filter.SentOn), "i");
                filters.Add(withFilter.Regex("SentOn", sentOnPattern));
            }

            // With no conditions, the else branch matches every document, and both branches page
            // the same way.
            if (filters.Any())
            {
                var finalFilter = withFilter.And(filters);
                // Paging starts at zero: PageNumber 2 with PageSize 10 skips 20 documents and
                // returns up to 10. The page is read into a list before the first item is yielded.
                var items = collection.Find(finalFilter).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                    yield return new API.Check(item.ToModel());
            }
            else
            {
                var items = collection.Find(x => true).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                    yield return new API.Check(item.ToModel());
            }
        }


        public CommonLayer.Data.Model.Taxes.Check GetCheck(string soid)
        {
            ObjectId oid;
            // Input that is not a valid ObjectId throws "Invalid Soid"; a valid id with no stored
            // document throws a not-found message naming the id.
            if (ObjectId.TryParse(soid, out oid))
            {
                var col = new CheckDB();
                var item = col.GetDocument(oid);
                if(item == null)
                {
                    throw new Exception($"Check not found for ID {soid}");
                }
                else
                {
                    return item.ToModel();
                }
            }
            throw new Exception("Invalid Soid");
        }

        public string SaveCheck(CommonLayer.Data.Model.Taxes.Check value)
        {
            // MinValue marks a value that has never been saved, so CreatedOn is set only the first
            // time and kept on later saves.
            if (value.CreatedOn == DateTime.MinValue)
            {
                value.CreatedOn = DateTime.UtcNow;
            }
            // Both timestamps are set on the caller's value before it is converted, so they are
            // stored too.
            value.LastSavedOn = DateTime.UtcNow;
            var check = new Model.Check(value);
            var col = new CheckDB();
            // The id is taken from the newly built Model.Check and written back to the caller's
            // Soid before saving, so the caller's value holds the same id that is returned.
            value.Soid = check.Id.ToString();
            col.Save(check, value.Soid);
            return check.Id.ToString();
        }
    }
}
