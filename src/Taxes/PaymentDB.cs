/*
 * Stores and queries payment records in a MongoDB collection provided by the DocumentList base.
 * Search adds one condition for each filled filter field, joins them with AND and pages the
 * matches. When no field is set, it pages through every document instead. GetPayment loads one
 * record by its string id, and SavePayment writes one back, keeping the model's Soid in step with
 * the stored document's id.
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
    public class PaymentDB : DocumentList<Model.Payment>
    {
        public PaymentDB() : base(new Model.Payment())
        {
        }

        public IEnumerable<Payment> Search(FilterTaxes.Payment filter)
        {
            var collection = GetCollection();
            var builder = Builders<Model.Payment>.Filter;
            var filters = new List<FilterDefinition<Model.Payment>>();
            if (!StringHelper.IsNullOrEmpty(filter.Taxpayer))
            {
                var regex = new BsonRegularExpression(Regex.Escape(filter.Taxpayer), "i");
                 filters.Add(builder.Regex("Taxpayer", regex));
            }
            if (filter.Amount != null)
            {
                // Amount must match exactly; no partial or range comparison is made.
                filters.Add(builder.Eq("Amount", filter.Amount.Value));
            }
            // SentOn and ReceivedOn are matched as escaped, case-insensitive text anywhere in the
            // stored field, so a fragment of the value is enough to match.
            if (!StringHelper.IsNullOrEmpty(filter.SentOn))
            {
                var regex = new BsonRegularExpression(Regex.Escape(filter.SentOn), "i");
                 filters.Add(builder.Regex("SentOn", regex));
            }
            if (!StringHelper.IsNullOrEmpty(filter.ReceivedOn))
            {
                var regex = new BsonRegularExpression(Regex.Escape(filter.ReceivedOn), "i");
                 filters.Add(builder.Regex("ReceivedOn", regex));
            }
            if (filters.Any())
            {
                var combined = builder.And(filters);
                var items = collection.Find(combined).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                {
                    yield return new Payment(item.ToModel());
                }
            }
            else
            {
                // With no conditions every document matches, but the same Skip and Limit paging
                // still applies.
                var items = collection.Find(_ => true).Skip(filter.PageNumber * filter.PageSize).Limit(filter.PageSize).ToList();
                foreach (var item in items)
                {
                    yield return new Payment(item.ToModel());
                }
            }
        }
        public ModelTaxes.Payment GetPayment(string soid)
        {
            ObjectId id;
            if (ObjectId.TryParse(soid, out id))
            {
                var db = new PaymentDB();
                var doc = db.GetDocument(id);
                if (doc == null)
                {
                    throw new Exception($"Payment not found for ID { soid }");
                }

                return doc.ToModel();
            }
            throw new Exception("Invalid Soid");
        }
        public string SavePayment(ModelTaxes.Payment value)
        {
            // CreatedOn is stamped only while it still holds DateTime.MinValue, so the first save
            // sets it and later saves keep it. LastSavedOn is refreshed on every save.
            if (value.CreatedOn == DateTime.MinValue)
            {
                value.CreatedOn = DateTime.UtcNow;
            }
            value.LastSavedOn = DateTime.UtcNow;
            var doc = new Model.Payment(value);
            var db = new PaymentDB();
            // Soid is copied onto the caller's model before saving, so the model carries the id
            // that the document is stored under and that the method returns.
            value.Soid = doc.Id.ToString();
            db.Save(doc, value.Soid);
            return doc.Id.ToString();
        }
    }
}
