/*
 * A document held for an owner. It has a file name and type, a long size, a tax year, a status
 * with who prepared it and when, comments, a Data string, and the state, realm and form it is tied
 * to.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class TaxDocument : Model
    {
        public string Owner { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
        public long Size { get; set; }
        public string ReferenceCode { get; set; }
        public int Year { get; set; }
        public string DocumentName { get; set; }
        public string Status { get; set; }
        public string PreparedOn { get; set; }
        public string PreparedBy { get; set; }
        public string Comments { get; set; }
        public string Data { get; set; }
        public string State { get; set; }
        public string Realm { get; set; }
        public string FormKey { get; set; }
        public string FormName { get; set; }
        public string FormDescription { get; set; }
    }
}
