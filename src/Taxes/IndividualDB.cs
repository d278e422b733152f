/*
 * Reads and writes individual documents through the DocumentList base. Search builds one condition
 * for each filled filter field, combines them with And, and returns a single page mapped to API
 * individuals. GetIndividual turns a string id into an ObjectId and loads the matching document,
 * throwing when the id is malformed or nothing is found. SaveIndividual sets the timestamps on the
 * caller's value, converts it to a stored Individual and saves it under that document's id.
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
    public class IndividualDB : DocumentList<Model.Individual>
    {
        public IndividualDB() : base(new Model.Individual())
        {
        }

        /// <summary>
        /// This is an iterator, so the database is queried only when the returned sequence is
        /// enumerated, not when Search is called.
        /// </summary>
        public IEnumerable<API.Individual> Search(CommonLayer.Data.Filter.Taxes.Individual filter)
        {
            var collection = GetCollection();
            var withFilter = Builders<Model.Individual>.Filter;
            List<FilterDefinition<Model.Individual>> filters = new();
            if (!filter.Preparer.IsNullOrEmpty())
            {
                // Preparer and Status match case-insensitively anywhere in the field. Escaping
                // treats characters such as "(" or "*" in the input as plain text, not as pattern
                // syntax.
                var preparerPattern = new BsonRegularExpression(Regex.Escape(filter.Preparer), "i");
                filters.Add(withFilter.Regex("Preparer", preparerPattern));
            }
            if (!filter.Status.IsNullOrEmpty())
            {
                var statusPattern = new BsonRegularExpression(Regex.Escape(filter.Status), "i");
                filters.Add(withFilter.Regex("Status", statusPattern));
            }
            // The three return counts match only by equality, and each is skipped when null, so a
            // value of 0 still filters for zero.
            if (filter.IndividualReturns != null)
            {
                filters.Add(withFilter.Eq("IndividualReturns", filter.IndividualReturns.Value));
            }
            if (filter.BusinessReturns != null)
            {
                filters.Add(withFilter.Eq("BusinessReturns", filter.BusinessReturns.Value));
            }
            if (filter.RejectedReturns != null)
            {
                filters.Add(withFilter.Eq("RejectedReturns", filter.RejectedReturns.Value));
            }
            // If no field was filled, the else branch returns every document, paged the same way.
            if (filters.Any())
            {
                var finalFilter = withFilter.And(filters);
                // PageNumber starts at zero: page 0 with size 25 returns documents 1 to 25, and
                // page 1 returns documents 26 to 50. ToList runs the query before anything is
                // yielded.
                var items = collection.Find(finalFilter).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                    yield return new API.Individual(item.ToModel());
            }
            else
            {
                var items = collection.Find(x => true).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                    yield return new API.Individual(item.ToModel());
            }
        }


        public CommonLayer.Data.Model.Taxes.Individual GetIndividual(string soid)
        {
            ObjectId oid;
            // A string that is not a valid ObjectId throws "Invalid Soid"; a valid id with no
            // stored document throws a not-found message naming the id.
            if (ObjectId.TryParse(soid, out oid))
            {
                var col = new IndividualDB();
                var item = col.GetDocument(oid);
                if (item == null)
                {
                    throw new Exception($"Individual not found for ID {soid}");
                }
                else
                {
                    return item.ToModel();
                }
            }
            throw new Exception("Invalid Soid");
        }

        public string SaveIndividual(CommonLayer.Data.Model.Taxes.Individual value)
        {
            // An unset CreatedOn (MinValue) means the individual has never been saved, so the
            // creation time is filled only then and is left unchanged on later saves.
            if (value.CreatedOn == DateTime.MinValue)
            {
                value.CreatedOn = DateTime.UtcNow;
            }
            // Both timestamps are set on the caller's value before it is converted, so they are
            // stored too.
            value.LastSavedOn = DateTime.UtcNow;
            var individual = new Model.Individual(value);
            var col = new IndividualDB();
            // The caller's Soid is overwritten with the id of the converted document before Save,
            // so after the call the caller's value carries the same id the method returns.
            value.Soid = individual.Id.ToString();
            col.Save(individual, value.Soid);
            return individual.Id.ToString();
        }
    }
}
