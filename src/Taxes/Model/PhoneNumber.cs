/*
 * Converts a phone number record between the shared Taxes data model and MongoDB. The record
 * carries the Active, Validated and Main flags, an Owner, a Type, the Number and an optional
 * Extension. The constructor copies each field in and converts Soid to Id. ToModel does the
 * reverse and also rebuilds the audit lists and Created fields. Individual holds a list of these
 * records and converts each one.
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
    /// Unknown fields in stored documents are ignored on read.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class PhoneNumber : BaseObject
    {
        public bool Active {get; set;}
         
        public bool Validated {get; set;}
         
        public bool Main {get; set;}
         
        public string Owner {get; set;}
         
        public string Type {get; set;}
         
        /// <summary>
        /// Number and Extension are kept as separate strings and copied without formatting or
        /// validation.
        /// </summary>
        public string Number {get; set;}
         
        public string Extension {get; set;}
         
        #region [ Constructor(s) ]
        public PhoneNumber()
        {
        }

        public PhoneNumber(DataModel.PhoneNumber phoneNumber) : base(phoneNumber)
        {
            // A null source leaves the three flags false and the strings null after the base
            // constructor has run.
            if (phoneNumber == null)
            {
                return;
            }
             
            // Id changes only for a non-empty Soid, which must parse as an ObjectId, or the
            // constructor throws.
            if (!TheExtensions.StringHelper.IsNullOrEmpty(phoneNumber.Soid))
            {
                Id = new ObjectId(phoneNumber.Soid);
            }
            
            Active = phoneNumber.Active;
            
            Validated = phoneNumber.Validated;
            
            Main = phoneNumber.Main;
            
            Owner = phoneNumber.Owner;
            
            Type = phoneNumber.Type;
            
            Number = phoneNumber.Number;
            
            Extension = phoneNumber.Extension;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.PhoneNumber ToModel()
        {
            var model = new DataModel.PhoneNumber
            {
                Soid = Id.ToString(),
                Active = Active,
                Validated = Validated,
                Main = Main,
                Owner = Owner,
                Type = Type,
                Number = Number,
                Extension = Extension
            };

            // Audit entries are converted one by one with their own ToModel. The Created fields
            // are copied here, while the constructor above does not set them.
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
