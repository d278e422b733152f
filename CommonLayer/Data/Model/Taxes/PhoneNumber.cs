/*
 * A phone number of an owner, with type, extension and the active, validated and main flags.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class PhoneNumber : Model
    {
        public bool Active { get; set; }
        public bool Validated { get; set; }
        public bool Main { get; set; }
        public string Owner { get; set; }
        public string Type { get; set; }
        public string Number { get; set; }
        public string Extension { get; set; }
    }
}
