/*
 * Searches, loads and saves tax form definitions in MongoDB. Search builds one filter per supplied
 * criterion: text fields become case-insensitive literal substring regexes, and the nullable
 * Sequence, Default, Billable and MaxForms values become exact matches. It joins these with AND
 * and returns one page converted to the API type. GetTaxForm throws for a malformed or unknown id,
 * and SaveTaxForm stamps timestamps and saves the document under its own Id. Both the lookup and
 * the save go through a new TaxFormDB instance.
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
using TaxFormModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes.TaxForm;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes
{
    public class TaxFormDB : DocumentList<TaxForm>
    {
        #region Constructors

        public TaxFormDB() : base(new TaxForm()) { }

        #endregion

        #region Search

        /// <summary>
        /// Lazy iterator: nothing is queried until enumeration begins, and each enumeration reruns
        /// the body, so enumerating the result twice sends two queries.
        /// </summary>
        public IEnumerable<API.Taxes.TaxForm> Search(jalneLin.Filing.CommonLayer.Data.Filter.Taxes.TaxForm filter)
        {

            var collection = GetCollection();

            var builder = Builders<TaxForm>.Filter;
            var filters = new List<FilterDefinition<TaxForm>>();
            if (!filter.State.IsNullOrEmpty())
            {
                // The escaped text matches anywhere in State regardless of case, so "ca" matches
                // "CA" as well as any longer value containing those letters.
                var fil = new BsonRegularExpression(Regex.Escape(filter.State), "i");
                filters.Add(builder.Regex("State", fil));
            }
            if (!filter.Realm.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Realm), "i");
                filters.Add(builder.Regex("Realm", fil));
            }
            // Numeric and boolean criteria use equality: a null value leaves the field unfiltered,
            // while a set value, even false or zero, must match exactly.
            if (filter.Sequence != null)
            {
                filters.Add(builder.Eq("Sequence", filter.Sequence.Value));
            }
            if (!filter.FormID.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.FormID), "i");
                filters.Add(builder.Regex("FormID", fil));
            }
            if (!filter.Name.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Name), "i");
                filters.Add(builder.Regex("Name", fil));
            }
            if (!filter.Description.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Description), "i");
                filters.Add(builder.Regex("Description", fil));
            }
            if (!filter.Xaml.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Xaml), "i");
                filters.Add(builder.Regex("Xaml", fil));
            }
            if (filter.Default != null)
            {
                filters.Add(builder.Eq("Default", filter.Default.Value));
            }
            if (!filter.Instance.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Instance), "i");
                filters.Add(builder.Regex("Instance", fil));
            }
            if (!filter.SuffixElement.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.SuffixElement), "i");
                filters.Add(builder.Regex("SuffixElement", fil));
            }
            if (!filter.Type.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Type), "i");
                filters.Add(builder.Regex("Type", fil));
            }
            if (!filter.AutoInitPages.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.AutoInitPages), "i");
                filters.Add(builder.Regex("AutoInitPages", fil));
            }
            if (!filter.Category.IsNullOrEmpty())
            {
                var fil = new BsonRegularExpression(Regex.Escape(filter.Category), "i");
                filters.Add(builder.Regex("Category", fil));
            }
            if (filter.Billable != null)
            {
                filters.Add(builder.Eq("Billable", filter.Billable.Value));
            }
            if (filter.MaxForms != null)
            {
                filters.Add(builder.Eq("MaxForms", filter.MaxForms.Value));
            }
            // With no criteria, a match-all predicate selects the whole collection; both branches
            // page identically.
            if (filters.Any())
            {
                var result = builder.And(filters);
                // Skip is PageNumber times PageSize, so PageNumber starts at zero: PageNumber 3
                // with PageSize 25 skips 75 forms. A PageSize of 0 passes Limit(0), which MongoDB
                // treats as no limit.
                var taxForms = collection.Find(result).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var taxForm in taxForms)
                    yield return new API.Taxes.TaxForm(taxForm.ToModel());
            }
            else
            {
                var taxForms = collection.Find(_ => true).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var taxForm in taxForms)
                    yield return new API.Taxes.TaxForm(taxForm.ToModel());
            }
        }

        #endregion

        #region GetTaxForm by id

        public TaxFormModel GetTaxForm(string soid)
        {
            // A Soid that does not parse as an ObjectId is rejected before any query; a parsed id
            // with no matching form throws with the id in the message.
            if (ObjectId.TryParse(soid, out var objectId))
            {
                var taxFormDb = new TaxFormDB();
                var obj = taxFormDb.GetDocument(objectId);
                if (obj == null)
                    throw new Exception($@"TaxForm not found for ID {soid}");
                else
                    return obj.ToModel();
            }
            else
                throw new Exception(@"Invalid Soid");
        }

        #endregion

        #region Save TaxForm

        /// <summary>
        /// The caller's model gets its Soid from the new document before saving. CreatedOn is set
        /// only when it is unset, and LastSavedOn on every save. Both are set before the document
        /// is built, so they reach the stored document as well as the caller's model.
        /// </summary>
        public string SaveTaxForm(TaxFormModel value)
        {
            if (value.CreatedOn == DateTime.MinValue)
                value.CreatedOn = DateTime.UtcNow;
            value.LastSavedOn = DateTime.UtcNow;
            var obj = new TaxForm(value);
            var taxFormDb = new TaxFormDB();
            // Soid is taken from the freshly built document, replacing any earlier value, and the
            // same id is passed to Save and returned.
            value.Soid = obj.Id.ToString();
            taxFormDb.Save(obj, value.Soid);
            return obj.Id.ToString();
        }

        #endregion
    }
}
