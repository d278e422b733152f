/*
 * A tax form definition for a state and realm, ordered by Sequence. It carries its Xaml text,
 * type, category, default and billable flags and an optional MaxForms.
 */
using System.Collections.Generic;

namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class TaxForm : Model
    {
        public string State { get; set; }
        public string Realm { get; set; }
        public int Sequence { get; set; }
        public string FormID { get; set; }
        private List<string> _Tickets;
        /// <summary>
        /// Tickets is created empty on first read and, unlike the other fields, has no property in
        /// the TaxForm filter.
        /// </summary>
        public List<string> Tickets { get { return _Tickets ??= new List<string>(); } set { _Tickets = value; } }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Xaml { get; set; }
        public bool Default { get; set; }
        public string Instance { get; set; }
        public string SuffixElement { get; set; }
        public string Type { get; set; }
        public string AutoInitPages { get; set; }
        public string Category { get; set; }
        public bool Billable { get; set; }
        /// <summary>
        /// MaxForms is nullable, so a form can carry no value for it at all.
        /// </summary>
        public int? MaxForms { get; set; }
    }
}
