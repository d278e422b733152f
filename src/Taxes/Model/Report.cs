/*
 * Converts a report record, holding only a Name and a RunOn string, between the shared Taxes data
 * model and MongoDB. The constructor copies both fields and parses Soid into Id. ToModel copies
 * them back with the converted Updates and Modifications lists and the Created fields.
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
    /// Fields found in a stored report but not declared here are ignored on read.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Report : BaseDocument
    {
        public string Name {get; set;}
         
        /// <summary>
        /// RunOn is a plain string and is copied without parsing in either direction.
        /// </summary>
        public string RunOn {get; set;}
         
        #region [ Constructor(s) ]
        public Report()
        {
        }

        public Report(DataModel.Report report) : base(report)
        {
            // A null source keeps Name and RunOn null after the base constructor has run.
            if (report == null)
            {
                return;
            }
             
            // Id is replaced only when Soid is non-empty, and that text must parse as an ObjectId.
            if (!TheExtensions.StringHelper.IsNullOrEmpty(report.Soid))
            {
                Id = new ObjectId(report.Soid);
            }
            
            Name = report.Name;
            
            RunOn = report.RunOn;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.Report ToModel()
        {
            var model = new DataModel.Report
            {
                Soid = Id.ToString(),
                Name = Name,
                RunOn = RunOn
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
