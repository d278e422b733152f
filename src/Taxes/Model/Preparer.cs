/*
 * Converts a preparer record between the shared Taxes data model and MongoDB. A preparer holds a
 * Name and four counters, for individual and business returns and for individual and business
 * rejects. The constructor copies them in and parses Soid into Id. ToModel copies them back and
 * adds the converted audit lists and Created fields.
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
    /// Extra fields in a stored preparer document are skipped rather than failing the read.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Preparer : BaseDocument
    {
        public string Name {get; set;}
         
        /// <summary>
        /// IndivudalReturns is spelled the same way on the data model, so both sides of the copy
        /// must keep this spelling.
        /// </summary>
        public int IndivudalReturns {get; set;}
         
        public int BusinessReturns {get; set;}
         
        public int IndividualRejects {get; set;}
         
        public int BusinessRejects {get; set;}
         
        #region [ Constructor(s) ]
        public Preparer()
        {
        }

        public Preparer(DataModel.Preparer preparer) : base(preparer)
        {
            // A null source returns after the base constructor runs, so every counter stays 0 and
            // Name stays null.
            if (preparer == null)
            {
                return;
            }
             
            // A non-empty Soid must be a valid ObjectId string, or construction throws.
            if (!TheExtensions.StringHelper.IsNullOrEmpty(preparer.Soid))
            {
                Id = new ObjectId(preparer.Soid);
            }
            
            Name = preparer.Name;
            
            // The four counters are copied as stored and are not recalculated from any returns.
            IndivudalReturns = preparer.IndivudalReturns;
            
            BusinessReturns = preparer.BusinessReturns;
            
            IndividualRejects = preparer.IndividualRejects;
            
            BusinessRejects = preparer.BusinessRejects;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.Preparer ToModel()
        {
            var model = new DataModel.Preparer
            {
                Soid = Id.ToString(),
                Name = Name,
                IndivudalReturns = IndivudalReturns,
                BusinessReturns = BusinessReturns,
                IndividualRejects = IndividualRejects,
                BusinessRejects = BusinessRejects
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
