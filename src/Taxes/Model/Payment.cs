/*
 * Converts a payment record between the shared Taxes data model and MongoDB. The constructor
 * copies Taxpayer, Amount, SentOn and ReceivedOn and turns Soid into Id. ToModel copies those
 * fields back and rebuilds the Updates and Modifications lists and the Created fields.
 */
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

using TheExtensions = jalneLin.Filing.CommonLayer.Core.Extensions;
using DataModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    /// <summary>
    /// Fields found in storage but not declared here are skipped on read.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Payment : BaseDocument
    {
        public string Taxpayer {get; set;}
         
        /// <summary>
        /// Amount is a float and passes through unchanged in both directions. No rounding or
        /// currency handling is applied here.
        /// </summary>
        public float Amount {get; set;}
         
        /// <summary>
        /// SentOn and ReceivedOn are strings copied verbatim, so their format is whatever the data
        /// model supplies.
        /// </summary>
        public string SentOn {get; set;}
         
        public string ReceivedOn {get; set;}
         
        #region [ Constructor(s) ]
        public Payment()
        {
        }

        public Payment(DataModel.Payment payment) : base(payment)
        {
            // With null input the base constructor still runs first, and every payment field then
            // keeps its default, such as Amount at 0.
            if (payment == null)
            {
                return;
            }
             
            // Only a non-empty Soid is parsed, and it must be a well-formed ObjectId string.
            if (!TheExtensions.StringHelper.IsNullOrEmpty(payment.Soid))
            {
                Id = new ObjectId(payment.Soid);
            }
            
            Taxpayer = payment.Taxpayer;
            
            Amount = payment.Amount;
            
            SentOn = payment.SentOn;
            
            ReceivedOn = payment.ReceivedOn;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.Payment ToModel()
        {
            var model = new DataModel.Payment
            {
                Soid = Id.ToString(),
                Taxpayer = Taxpayer,
                Amount = Amount,
                SentOn = SentOn,
                ReceivedOn = ReceivedOn
            };

            foreach (var item in Updates)
            {
                model.Updates.Add(item.ToModel());
            }
         
            model.CreatedAt = CreatedAt;
            model.CreatedBy = CreatedBy;
            model.CreatedID = CreatedID;
            model.CreatedOn = CreatedOn;
            
            foreach (var item in Modifications)
            {
                model.Modifications.Add(item.ToModel());
            }
            
            return model;
        }
        #endregion
		
    }
}
