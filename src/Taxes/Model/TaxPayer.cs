/*
 * Maps a taxpayer record between the shared model and its MongoDB form. The record holds identity
 * and name fields, filing status, two dates, a set of boolean flags and a few other string and
 * integer values. The constructor copies each property in and ToModel copies the same ones back
 * out. Both lists must stay matched, or a value is silently lost on a save and reload.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    /// <summary>
    /// Extra stored elements without a matching property are ignored on read, so dropping a
    /// property here doesn't break loading existing records.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Taxpayer : BaseObject
    {
        public string Reference { get; set; }
        public string FilingStatus { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string LastName2 { get; set; }
        /// <summary>
        /// Both dates are plain strings; they are copied as given with no parsing or format check,
        /// so any stored format is returned unchanged.
        /// </summary>
        public string DateOfBirth { get; set; }
        public string DateOfDeath { get; set; }
        public string Occupation { get; set; }
        public bool Disabled { get; set; }
        public bool FulltimeStudent { get; set; }
        /// <summary>
        /// Kept as a string, not a number, and copied verbatim.
        /// </summary>
        public string ChildcareExpenses { get; set; }
        /// <summary>
        /// A plain int with no range check here; the conversions pass through whatever value the
        /// model holds.
        /// </summary>
        public int MonthAtHome { get; set; }
        public bool Blind { get; set; }
        public bool PECFContributor { get; set; }
        public bool DigitalAssetReceived { get; set; }
        public bool DigitalAssetSold { get; set; }
        public bool HealthInsurance { get; set; }
        public bool LivedWithSpouse { get; set; }
        public string AlternateContact { get; set; }

        public Taxpayer() : base() { }

        /// <summary>
        /// A null model returns early, leaving strings null, booleans false and MonthAtHome zero. A
        /// non-empty Soid that isn't a valid ObjectId string makes the ObjectId constructor throw.
        /// </summary>
        public Taxpayer(CommonLayer.Data.Model.Taxes.Taxpayer taxpayer) : base(taxpayer)
        {
            if (taxpayer is null)
                return;

            if (!taxpayer.Soid.IsNullOrEmpty())
                Id = new ObjectId(taxpayer.Soid);

            Reference = taxpayer.Reference;
            FilingStatus = taxpayer.FilingStatus;
            SSN = taxpayer.SSN;
            FirstName  = taxpayer.FirstName;
            MiddleName = taxpayer.MiddleName;
            LastName = taxpayer.LastName;
            LastName2 = taxpayer.LastName2;
            DateOfBirth  = taxpayer.DateOfBirth;
            DateOfDeath = taxpayer.DateOfDeath;
            Occupation = taxpayer.Occupation;
            Disabled = taxpayer.Disabled;
            FulltimeStudent = taxpayer.FulltimeStudent;
            ChildcareExpenses = taxpayer.ChildcareExpenses;
            MonthAtHome = taxpayer.MonthAtHome;
            Blind = taxpayer.Blind;
            PECFContributor = taxpayer.PECFContributor;
            DigitalAssetReceived = taxpayer.DigitalAssetReceived;
            DigitalAssetSold = taxpayer.DigitalAssetSold;
            HealthInsurance = taxpayer.HealthInsurance;
            LivedWithSpouse = taxpayer.LivedWithSpouse;
            AlternateContact = taxpayer.AlternateContact;
        }

        public CommonLayer.Data.Model.Taxes.Taxpayer ToModel()
        {
            // The model's Soid always comes from this object's Id, so a record read from the store
            // keeps the identifier it was saved under.
            var taxpayer = new CommonLayer.Data.Model.Taxes.Taxpayer { Soid = Id.ToString() };

            foreach (var update in Updates)
                taxpayer.Updates.Add(update.ToModel());

            taxpayer.CreatedAt = CreatedAt;
            taxpayer.CreatedBy = CreatedBy;
            taxpayer.CreatedID = CreatedID;
            taxpayer.CreatedOn = CreatedOn;

            foreach (var modification in Modifications)
                taxpayer.Modifications.Add(modification.ToModel());

            taxpayer.Reference = Reference;
            taxpayer.FilingStatus = FilingStatus;
            taxpayer.SSN = SSN;
            taxpayer.FirstName  = FirstName;
            taxpayer.MiddleName = MiddleName;
            taxpayer.LastName = LastName;
            taxpayer.LastName2 = LastName2;
            taxpayer.DateOfBirth  = DateOfBirth;
            taxpayer.DateOfDeath = DateOfDeath;
            taxpayer.Occupation = Occupation;
            taxpayer.Disabled = Disabled;
            taxpayer.FulltimeStudent = FulltimeStudent;
            taxpayer.ChildcareExpenses = ChildcareExpenses;
            taxpayer.MonthAtHome = MonthAtHome;
            taxpayer.Blind = Blind;
            taxpayer.PECFContributor = PECFContributor;
            taxpayer.DigitalAssetReceived = DigitalAssetReceived;
            taxpayer.DigitalAssetSold = DigitalAssetSold;
            taxpayer.HealthInsurance = HealthInsurance;
            taxpayer.LivedWithSpouse = LivedWithSpouse;
            taxpayer.AlternateContact = AlternateContact;

            return taxpayer;
        }
    }
}
