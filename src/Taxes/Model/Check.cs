/*
 * Converts a check record between the shared tax model and its MongoDB document, copying
 * recipient, amount, status and send time in both directions. Unlike Address and Dependent, it
 * derives from BaseDocument. ToModel rebuilds the Soid from Id and carries over the inherited
 * creation fields and histories.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.API.Taxes;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;
using CheckModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes.Check;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    [BsonIgnoreExtraElements]
    public class Check : BaseDocument
    {
        #region Constructors

        public Check() { }

        public Check(CheckModel check) : base(check)
        {
            if (check == null)
                return;
            // A malformed Soid makes the ObjectId constructor throw; an empty one leaves Id
            // untouched.
            if (!check.Soid.IsNullOrEmpty())
                Id = new ObjectId(check.Soid);
            Recipient = check.Recipient;
            Amount = check.Amount;
            Status = check.Status;
            SentOn = check.SentOn;
        }

        #endregion

        #region Properties

        public string Recipient { get;set; }
        /// <summary>
        /// Amount is a single-precision float, so cent values such as 0.10 are held only
        /// approximately.
        /// </summary>
        public float Amount { get;set; }
        public string Status { get;set; }
        public string SentOn { get;set; }

        #endregion
        
        #region ToModel

        public CheckModel ToModel()
        {
            var model = new CheckModel { Soid = Id.ToString() };
            foreach (var update in this.Updates)
                model.Updates.Add(update.ToModel());
            model.CreatedAt = CreatedAt;
            model.CreatedBy = CreatedBy;
            model.CreatedID = CreatedID;
            model.CreatedOn = CreatedOn;
            foreach (var modification in Modifications)
                model.Modifications.Add(modification.ToModel());
            model.Recipient = Recipient;
            model.Amount = Amount;
            model.Status = Status;
            model.SentOn = SentOn;
            return model;
        }

        #endregion
    }
}
