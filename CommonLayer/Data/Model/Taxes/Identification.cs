/*
 * An identity document of an owner: type, number, where and when issued, and expiry, all strings.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class Identification : Model
    {
        public string Owner { get; set; }
        public string Type { get; set; }
        public string Number { get; set; }
        public string IssuedAt { get; set; }
        public string IssuedOn { get; set; }
        public string ExpiresOn { get; set; }
    }
}
