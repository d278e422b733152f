/*
 * One filer of an Individual record, used for both the taxpayer and the spouse. It holds identity
 * fields, filing status, birth and death dates, occupation, and yes-or-no answers such as
 * disability, student status, blindness, digital assets, health insurance and living with the
 * spouse.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class Taxpayer : Model
    {
        public string Reference { get; set; }
        public string FilingStatus { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string LastName2 { get; set; }
        public string DateOfBirth { get; set; }
        public string DateOfDeath { get; set; }
        public string Occupation { get; set; }
        public bool Disabled { get; set; }
        public bool FulltimeStudent { get; set; }
        public string ChildcareExpenses { get; set; }
        /// <summary>
        /// MonthAtHome is an int here, while Dependent.MonthsAtHome is a string.
        /// </summary>
        public int MonthAtHome { get; set; }
        public bool Blind { get; set; }
        public bool PECFContributor { get; set; }
        public bool DigitalAssetReceived { get; set; }
        public bool DigitalAssetSold { get; set; }
        public bool HealthInsurance { get; set; }
        public bool LivedWithSpouse { get; set; }
        public string AlternateContact { get; set; }
    }
}
