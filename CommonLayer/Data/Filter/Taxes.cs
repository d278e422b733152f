/*
 * Search filters for the tax models, one per searchable model type. Each copies that model's
 * scalar fields and inherits BaseFilter's paging. Fields that are value types in the model, such
 * as amounts, counts, sequences and flags, become nullable here, so a filter can leave them empty.
 * List fields such as TaxForm.Tickets get no filter property. The example program builds a Check
 * filter with Status "sent" and PageSize 10 to fetch the first ten matching checks.
 */
namespace jalneLin.Filing.CommonLayer.Data.Filter.Taxes
{
    public class Check : BaseFilter
    {
        public string Recipient { get; set; }
        /// <summary>
        /// float? matches the model's float Amount, so a value set here has the same precision as
        /// the stored amount.
        /// </summary>
        public float? Amount { get; set; }
        public string Status { get; set; }
        public string SentOn { get; set; }
    }

    public class Individual : BaseFilter
    {
        public string Preparer { get; set; }
        public string Status { get; set; }
        public int? IndividualReturns { get; set; }
        public int? BusinessReturns { get; set; }
        public int? RejectedReturns { get; set; }
    }

    public class ListData : BaseFilter
    {
        public string ListName { get; set; }
        public int? Sequence { get; set; }
        public string Value { get; set; }
        public string Label { get; set; }
        public string Comment { get; set; }
    }

    public class Payment : BaseFilter
    {
        public string Taxpayer { get; set; }
        public float? Amount { get; set; }
        public string SentOn { get; set; }
        public string ReceivedOn { get; set; }
    }

    public class Preparer : BaseFilter
    {
        public string Name { get; set; }
        /// <summary>
        /// Spelled IndivudalReturns as in Model.Taxes.Preparer, whose field Program.cs also sets
        /// under that name.
        /// </summary>
        public int? IndivudalReturns { get; set; }
        public int? BusinessReturns { get; set; }
        public int? IndividualRejects { get; set; }
        public int? BusinessRejects { get; set; }
    }

    public class Report : BaseFilter
    {
        public string Name { get; set; }
        public string RunOn { get; set; }
    }

    public class SecureMessage : BaseFilter
    {
        public string SentOn { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class TaxForm : BaseFilter
    {
        public string State { get; set; }
        public string Realm { get; set; }
        public int? Sequence { get; set; }
        public string FormID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Xaml { get; set; }
        /// <summary>
        /// Default and Billable are bool? so a filter can leave either flag unset, where the
        /// model's fields are plain bools.
        /// </summary>
        public bool? Default { get; set; }
        public string Instance { get; set; }
        public string SuffixElement { get; set; }
        public string Type { get; set; }
        public string AutoInitPages { get; set; }
        public string Category { get; set; }
        public bool? Billable { get; set; }
        /// <summary>
        /// MaxForms is already nullable in the model, so it keeps the same type here.
        /// </summary>
        public int? MaxForms { get; set; }
    }
}
