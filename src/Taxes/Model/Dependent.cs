/*
 * Converts a dependent between the shared tax model and its MongoDB document. Dates of birth and
 * death and the months lived at home are plain strings, copied unchanged in both directions with
 * no parsing or validation, so whatever format the model holds is what gets stored. ToModel also
 * rebuilds Soid from Id and carries over the inherited creation fields and the update and
 * modification histories, converting each entry through its own ToModel.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.API.Taxes;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;
using DependentModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes.Dependent;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    [BsonIgnoreExtraElements]
    public class Dependent : BaseObject
    {
        #region Constructors

        public Dependent() { }

        public Dependent(DependentModel dependent) : base(dependent)
        {
            // With a null model no field is copied and the instance keeps its defaults.
            if (dependent == null)
                return;
            // Only a non-empty Soid is parsed into Id; text that is not a valid ObjectId makes the
            // constructor throw.
            if (!dependent.Soid.IsNullOrEmpty())
                Id = new ObjectId(dependent.Soid);
            FirstName = dependent.FirstName;
            LastName = dependent.LastName;
            SSN = dependent.SSN;
            DateOfBirth = dependent.DateOfBirth;
            DateOfDeath = dependent.DateOfDeath;
            Relationship = dependent.Relationship;
            MonthsAtHome = dependent.MonthsAtHome;
        }

        #endregion

        #region Properties

        public string FirstName { get;set; }
        public string LastName { get;set; }
        public string SSN { get;set; }
        public string DateOfBirth { get;set; }
        public string DateOfDeath { get;set; }
        public string Relationship { get;set; }
        public string MonthsAtHome { get;set; }

        #endregion
        
        #region ToModel

        public DependentModel ToModel()
        {
            var model = new DependentModel { Soid = Id.ToString() };
            foreach (var update in this.Updates)
                model.Updates.Add(update.ToModel());
            model.CreatedAt = CreatedAt;
            model.CreatedBy = CreatedBy;
            model.CreatedID = CreatedID;
            model.CreatedOn = CreatedOn;
            foreach (var modification in Modifications)
                model.Modifications.Add(modification.ToModel());
            model.FirstName = FirstName;
            model.LastName = LastName;
            model.SSN = SSN;
            model.DateOfBirth = DateOfBirth;
            model.DateOfDeath = DateOfDeath;
            model.Relationship = Relationship;
            model.MonthsAtHome = MonthsAtHome;
            return model;
        }

        #endregion
    }
}
