/*
 * Converts an individual's tax file between the shared data model and the MongoDB document. The
 * file holds a preparer, a status, the taxpayer and spouse, six child lists and three return
 * counters. The constructor wraps each nested data-model object in its MongoDB counterpart, such
 * as Taxpayer, Dependent, Address or EmailAddress. ToModel walks the same structure back and calls
 * each child's ToModel. The getters build missing parts on demand, so both directions can run
 * without null checks on nested members.
 */
using System.Collections.Generic;

using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

using TheExtensions = jalneLin.Filing.CommonLayer.Core.Extensions;
using DataModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    /// <summary>
    /// Extra fields in a stored document are dropped on read instead of causing a deserialization
    /// error.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Individual : BaseDocument
    {
        public string Preparer {get; set;}
         
        public string Status {get; set;}
         
		/// <summary>
		/// The getter creates a Taxpayer with ??= on first read. Taxpayer therefore never reads as
		/// null, and assigning null only means the next read builds a fresh empty one.
		/// </summary>
		private Taxpayer _Taxpayer;
        public Taxpayer Taxpayer
        {
            get {return _Taxpayer ??= new Taxpayer();}
            set {_Taxpayer = value;}
        }
         
		/// <summary>
		/// Spouse is lazily created like Taxpayer, so a file with no spouse still returns a
		/// non-null, empty Spouse object.
		/// </summary>
		private Taxpayer _Spouse;
        public Taxpayer Spouse
        {
            get {return _Spouse ??= new Taxpayer();}
            set {_Spouse = value;}
        }
         
        /// <summary>
        /// Each of the six lists follows the same pattern. It is created empty on first read, so
        /// callers can Add or loop over it at once, and assigning null resets it to a new empty
        /// list on the next read.
        /// </summary>
        private List<Dependent> _DependentList;
        public List<Dependent> DependentList
        {
            get {return _DependentList ??= new List<Dependent>();}
            set {_DependentList = value;}
        }
         
        private List<Address> _AddressList;
        public List<Address> AddressList
        {
            get {return _AddressList ??= new List<Address>();}
            set {_AddressList = value;}
        }
         
        private List<PhoneNumber> _PhoneNumberList;
        public List<PhoneNumber> PhoneNumberList
        {
            get {return _PhoneNumberList ??= new List<PhoneNumber>();}
            set {_PhoneNumberList = value;}
        }
         
        private List<EmailAddress> _EmailAddressList;
        public List<EmailAddress> EmailAddressList
        {
            get {return _EmailAddressList ??= new List<EmailAddress>();}
            set {_EmailAddressList = value;}
        }
         
        private List<Identification> _IdentificationList;
        public List<Identification> IdentificationList
        {
            get {return _IdentificationList ??= new List<Identification>();}
            set {_IdentificationList = value;}
        }
         
        private List<TaxDocument> _TaxDocumentList;
        public List<TaxDocument> TaxDocumentList
        {
            get {return _TaxDocumentList ??= new List<TaxDocument>();}
            set {_TaxDocumentList = value;}
        }
         
        /// <summary>
        /// These three counters are copied as plain ints in both directions and are not
        /// recalculated from the lists.
        /// </summary>
        public int IndividualReturns {get; set;}
         
        public int BusinessReturns {get; set;}
         
        public int RejectedReturns {get; set;}
         
        #region [ Constructor(s) ]
        public Individual()
        {
        }

        /// <summary>
        /// The base constructor receives the source first. The null check below then stops before
        /// any nested member is touched.
        /// </summary>
        public Individual(DataModel.Individual individual) : base(individual)
        {
            if (individual == null)
            {
                return;
            }
             
            if (!TheExtensions.StringHelper.IsNullOrEmpty(individual.Soid))
            {
                Id = new ObjectId(individual.Soid);
            }
            
            Preparer = individual.Preparer;
            
            Status = individual.Status;
            
            // Taxpayer and Spouse are always replaced with new wrappers built from the source
            // values, whatever those values hold.
            Taxpayer = new Taxpayer(individual.Taxpayer);
            
            Spouse = new Taxpayer(individual.Spouse);
            
            // Items are appended through the lazy getters, so each list is filled in source order.
            // For example, three source dependents become three Dependent entries in the same
            // positions.
            foreach(var item in individual.DependentList)
            {
                DependentList.Add(new Dependent(item));
            }
             
            foreach(var item in individual.AddressList)
            {
                AddressList.Add(new Address(item));
            }
             
            foreach(var item in individual.PhoneNumberList)
            {
                PhoneNumberList.Add(new PhoneNumber(item));
            }
             
            foreach(var item in individual.EmailAddressList)
            {
                EmailAddressList.Add(new EmailAddress(item));
            }
             
            foreach(var item in individual.IdentificationList)
            {
                IdentificationList.Add(new Identification(item));
            }
             
            foreach(var item in individual.TaxDocumentList)
            {
                TaxDocumentList.Add(new TaxDocument(item));
            }
             
            IndividualReturns = individual.IndividualReturns;
            
            BusinessReturns = individual.BusinessReturns;
            
            RejectedReturns = individual.RejectedReturns;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.Individual ToModel()
        {
            var model = new DataModel.Individual
            {
                Soid = Id.ToString(),
                Preparer = Preparer,
                Status = Status,
                Taxpayer = Taxpayer.ToModel(),
                Spouse = Spouse.ToModel(),
                IndividualReturns = IndividualReturns,
                BusinessReturns = BusinessReturns,
                RejectedReturns = RejectedReturns
            };

            foreach (var item in Updates)
            {
                model.Updates.Add(item.ToModel());
            }
         
            model.CreatedAt = CreatedAt;
            model.CreatedBy = CreatedBy;
            model.CreatedID = CreatedID;
            model.CreatedOn = CreatedOn;
            
            foreach (var item in Modifications)
            {
                model.Modifications.Add(item.ToModel());
            }
                                         
            // The lists are converted element by element in the same order the constructor reads
            // them, so a round trip keeps the item order in every list.
            foreach(var item in DependentList)
            {
                model.DependentList.Add(item.ToModel());
            }
             
            foreach(var item in AddressList)
            {
                model.AddressList.Add(item.ToModel());
            }
             
            foreach(var item in PhoneNumberList)
            {
                model.PhoneNumberList.Add(item.ToModel());
            }

            foreach (var item in EmailAddressList)
            {
                model.EmailAddressList.Add(item.ToModel());
            }

            foreach (var item in IdentificationList)
            {
                model.IdentificationList.Add(item.ToModel());
            }

            foreach (var item in TaxDocumentList)
            {
                model.TaxDocumentList.Add(item.ToModel());
            }
             
            return model;
        }
        #endregion
		
    }
}
