/*
 * Converts an email address record between the shared Taxes data model and the form stored in
 * MongoDB. The converting constructor copies each field in from the data model and turns the
 * string Soid into Id. ToModel copies the fields back out and also rebuilds the Updates and
 * Modifications lists and the four Created fields. Individual keeps a list of these records and
 * runs both directions for each entry.
 */
using System;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

using TheExtensions = jalneLin.Filing.CommonLayer.Core.Extensions;
using DataModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    /// <summary>
    /// When a stored document has fields with no matching property, they are skipped on read
    /// instead of making deserialization fail.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class EmailAddress : BaseObject
    {
        public bool Active {get; set;}
         
        public bool Validated {get; set;}
         
        public bool Main {get; set;}
         
        public string Owner {get; set;}
         
        public string Type {get; set;}
         
        public string Address {get; set;}
         
        #region [ Constructor(s) ]
        public EmailAddress()
        {
        }

        public EmailAddress(DataModel.EmailAddress emailAddress) : base(emailAddress)
        {
            // The base constructor has already received the same argument, null included, before
            // this check. A null source leaves every field here at its default.
            if (emailAddress == null)
            {
                return;
            }
             
            // A null or empty Soid leaves Id as it was. Any other value must parse as an ObjectId,
            // or construction throws.
            if (!TheExtensions.StringHelper.IsNullOrEmpty(emailAddress.Soid))
            {
                Id = new ObjectId(emailAddress.Soid);
            }
            
            Active = emailAddress.Active;
            
            Validated = emailAddress.Validated;
            
            Main = emailAddress.Main;
            
            Owner = emailAddress.Owner;
            
            Type = emailAddress.Type;
            
            Address = emailAddress.Address;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.EmailAddress ToModel()
        {
            var model = new DataModel.EmailAddress
            {
                Soid = Id.ToString(),
                Active = Active,
                Validated = Validated,
                Main = Main,
                Owner = Owner,
                Type = Type,
                Address = Address
            };

            // Each audit entry is converted with its own ToModel, so the result holds data-model
            // entries and no MongoDB objects.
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
