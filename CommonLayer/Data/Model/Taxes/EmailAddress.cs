/*
 * An e-mail address of an owner, with its type and active, validated and main flags.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class EmailAddress : Model
    {
        public bool Active { get; set; }
        public bool Validated { get; set; }
        public bool Main { get; set; }
        public string Owner { get; set; }
        public string Type { get; set; }
        public string Address { get; set; }
    }
}
