/*
 * Maps a tax form definition between the shared model and its stored MongoDB document. It covers
 * state and realm, an ordering Sequence, identifiers, a Xaml string, category and billing flags,
 * and an optional form cap. The constructor and ToModel copy the same properties in opposite
 * directions, with Tickets copied item by item.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    [BsonIgnoreExtraElements]
    public class TaxForm : BaseDocument
    {
        public string State { get; set; }
        public string Realm { get; set; }
        public int Sequence { get; set; }
        public string FormID { get; set; }
        private List<string> _Tickets = null;
        /// <summary>
        /// The lazy getter means Tickets is never null when read, so the copy loops can add to it
        /// without a check.
        /// </summary>
        public List<string> Tickets
        {
            get => _Tickets ?? (_Tickets = new List<string>());
            set => _Tickets = value;
        }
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
        /// Nullable, so a form with no MaxForms keeps null through both conversions instead of
        /// turning into zero.
        /// </summary>
        public int? MaxForms { get; set; }

        public TaxForm() : base() { }

        public TaxForm(CommonLayer.Data.Model.Taxes.TaxForm taxForm) : base(taxForm)
        {
            if (taxForm is null)
                return;

            if (!taxForm.Soid.IsNullOrEmpty())
                Id = new ObjectId(taxForm.Soid);

            State = taxForm.State;
            Realm = taxForm.Realm;
            Sequence = taxForm.Sequence;
            FormID = taxForm.FormID;
            // Tickets are added one by one to this object's own list, so later changes to the
            // model's list don't show up here.
            foreach (var ticket in taxForm.Tickets)
                Tickets.Add(ticket);
            Name = taxForm.Name;
            Description = taxForm.Description;
            Xaml = taxForm.Xaml;
            Default = taxForm.Default;
            Instance = taxForm.Instance;
            SuffixElement = taxForm.SuffixElement;
            Type = taxForm.Type;
            AutoInitPages = taxForm.AutoInitPages;
            Category = taxForm.Category;
            Billable = taxForm.Billable;
            MaxForms = taxForm.MaxForms;
        }

        /// <summary>
        /// Builds a fresh model with Soid taken from Id, then copies audit data, converting each
        /// update and modification, before the form's own properties.
        /// </summary>
        public CommonLayer.Data.Model.Taxes.TaxForm ToModel()
        {
            var form = new CommonLayer.Data.Model.Taxes.TaxForm { Soid = Id.ToString() };

            foreach (var update in Updates)
                form.Updates.Add(update.ToModel());

            form.CreatedAt = CreatedAt;
            form.CreatedBy = CreatedBy;
            form.CreatedID = CreatedID;
            form.CreatedOn = CreatedOn;

            foreach (var modification in Modifications)
                form.Modifications.Add(modification.ToModel());

            form.State = State;
            form.Realm = Realm;
            form.Sequence = Sequence;
            form.FormID = FormID;
            // As in the constructor, ticket strings go into the model's own list rather than
            // sharing this document's list.
            foreach (var ticket in Tickets)
                form.Tickets.Add(ticket);
            form.Name = Name;
            form.Description = Description;
            form.Xaml = Xaml;
            form.Default = Default;
            form.Instance = Instance;
            form.SuffixElement = SuffixElement;
            form.Type = Type;
            form.AutoInitPages = AutoInitPages;
            form.Category = Category;
            form.Billable = Billable;
            form.MaxForms = MaxForms;

            return form;
        }
    }
}
