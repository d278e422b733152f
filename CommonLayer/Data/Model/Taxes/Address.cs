/*
 * A postal address of an owner, with active, validated and main flags. The street, city, state,
 * zip, start and end fields are all strings.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class Address : Model
    {
        public bool Active { get; set; }
        public bool Validated { get; set; }
        public bool Main { get; set; }
        public string Owner { get; set; }
        public string Street { get; set; }
        public string Line2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
    }
}
