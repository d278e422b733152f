/*
 * A check to a recipient, with a float amount and status and send date as strings.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class Check : Model
    {
        public string Recipient { get; set; }
        public float Amount { get; set; }
        public string Status { get; set; }
        public string SentOn { get; set; }
    }
}
