/*
 * A client record that ties a preparer and status to a taxpayer, a spouse and six lists:
 * dependents, addresses, phone numbers, e-mail addresses, identifications and tax documents. It
 * also keeps counts of individual, business and rejected returns.
 */
using System.Collections.Generic;

namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    /// <summary>
    /// A client with taxpayer, spouse and lists. Taxpayer and Spouse may be null; the lists are
    /// created on first read.
    /// </summary>
    public class Individual : Model
    {
        public string Preparer { get; set; }
        public string Status { get; set; }
        public Taxpayer Taxpayer { get; set; }
        /// <summary>
        /// Spouse uses the same Taxpayer type as Taxpayer, so code reading either one must check
        /// for null before reading fields such as FirstName.
        /// </summary>
        public Taxpayer Spouse { get; set; }
        private List<Dependent> _DependentList;
        /// <summary>
        /// Each list getter stores a new empty list when its field is null, so even a read changes
        /// the field from null to empty. A reference taken before a set no longer belongs to the
        /// record afterwards.
        /// </summary>
        public List<Dependent> DependentList { get { return _DependentList ??= new List<Dependent>(); } set { _DependentList = value; } }
        private List<Address> _AddressList;
        public List<Address> AddressList { get { return _AddressList ??= new List<Address>(); } set { _AddressList = value; } }
        private List<PhoneNumber> _PhoneNumberList;
        public List<PhoneNumber> PhoneNumberList { get { return _PhoneNumberList ??= new List<PhoneNumber>(); } set { _PhoneNumberList = value; } }
        private List<EmailAddress> _EmailAddressList;
        public List<EmailAddress> EmailAddressList { get { return _EmailAddressList ??= new List<EmailAddress>(); } set { _EmailAddressList = value; } }
        private List<Identification> _IdentificationList;
        public List<Identification> IdentificationList { get { return _IdentificationList ??= new List<Identification>(); } set { _IdentificationList = value; } }
        private List<TaxDocument> _TaxDocumentList;
        public List<TaxDocument> TaxDocumentList { get { return _TaxDocumentList ??= new List<TaxDocument>(); } set { _TaxDocumentList = value; } }
        public int IndividualReturns { get; set; }
        public int BusinessReturns { get; set; }
        public int RejectedReturns { get; set; }
    }
}
