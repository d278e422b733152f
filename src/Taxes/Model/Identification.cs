/*
 * Converts an identification document record between the shared Taxes data model and its MongoDB
 * form. The constructor copies Owner, Type, Number and the three issue and expiry strings. ToModel
 * reverses that copy, writes Id back as Soid, and rebuilds the audit lists and Created fields
 * entry by entry. Individual holds a list of these records and converts each one as part of its
 * own conversion.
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
    /// Extra stored fields are ignored on read, so an older or richer document still loads.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Identification : BaseObject
    {
        public string Owner {get; set;}
         
        public string Type {get; set;}
         
        public string Number {get; set;}
         
        public string IssuedAt {get; set;}
         
        public string IssuedOn {get; set;}
         
        public string ExpiresOn {get; set;}
         
        #region [ Constructor(s) ]
        public Identification()
        {
        }

        public Identification(DataModel.Identification identification) : base(identification)
        {
            // A null source returns straight after the base constructor runs, which leaves this
            // record's fields empty.
            if (identification == null)
            {
                return;
            }
             
            // Id is set only for a non-empty Soid, and that text has to be a valid ObjectId
            // string.
            if (!TheExtensions.StringHelper.IsNullOrEmpty(identification.Soid))
            {
                Id = new ObjectId(identification.Soid);
            }
            
            Owner = identification.Owner;
            
            Type = identification.Type;
            
            Number = identification.Number;
            
            // IssuedAt, IssuedOn and ExpiresOn stay plain strings in both directions. No date
            // parsing or validation happens here, so whatever format arrives is stored unchanged.
            IssuedAt = identification.IssuedAt;
            
            IssuedOn = identification.IssuedOn;
            
            ExpiresOn = identification.ExpiresOn;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.Identification ToModel()
        {
            var model = new DataModel.Identification
            {
                Soid = Id.ToString(),
                Owner = Owner,
                Type = Type,
                Number = Number,
                IssuedAt = IssuedAt,
                IssuedOn = IssuedOn,
                ExpiresOn = ExpiresOn
            };

            foreach (var item in Updates)
            {
                model.Updates.Add(item.ToModel());
            }
         
            // The constructor does not copy these Created values, but ToModel does, so they flow
            // out on each conversion.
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
