/*
 * A taxpayer's payment: a float amount with sent and received dates kept as strings.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class Payment : Model
    {
        public string Taxpayer { get; set; }
        public float Amount { get; set; }
        public string SentOn { get; set; }
        public string ReceivedOn { get; set; }
    }
}
