/*
 * A message with sender, subject, body and sent time, all as strings.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class SecureMessage : Model
    {
        public string SentOn { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
