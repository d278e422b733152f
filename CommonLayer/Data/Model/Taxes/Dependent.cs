/*
 * A client's dependent: name, SSN, birth and death dates, relationship and months at home, all
 * held as strings.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class Dependent : Model
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SSN { get; set; }
        public string DateOfBirth { get; set; }
        public string DateOfDeath { get; set; }
        public string Relationship { get; set; }
        public string MonthsAtHome { get; set; }
    }
}
