/*
 * Converts an address between the shared tax model and the form stored in MongoDB. The constructor
 * copies each field from the model and, when the model carries a Soid, turns it into the
 * document's ObjectId. ToModel reverses this: it writes the Id back as Soid and converts each
 * inherited update and modification entry through that entry's own ToModel.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.API.Taxes;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;
using AddressModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes.Address;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    /// <summary>
    /// Stored fields with no matching property are skipped when the document is read, so they do
    /// not make deserialization fail.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Address : BaseObject
    {
        #region Constructors

        public Address() { }

        public Address(AddressModel address) : base(address)
        {
            // A null model leaves every property at its default; the base constructor has already
            // received the same null.
            if (address == null)
                return;
            // The ObjectId constructor throws on text that is not a valid ObjectId, so a malformed
            // Soid fails here, while an empty one leaves Id untouched.
            if (!address.Soid.IsNullOrEmpty())
                Id = new ObjectId(address.Soid);
            Active = address.Active;
            Validated = address.Validated;
            Main = address.Main;
            Owner = address.Owner;
            Street = address.Street;
            Line2 = address.Line2;
            City = address.City;
            State = address.State;
            ZipCode = address.ZipCode;
            Start = address.Start;
            End = address.End;
        }

        #endregion

        #region Properties

        public bool Active { get;set; }
        public bool Validated { get;set; }
        public bool Main { get;set; }
        public string Owner { get;set; }
        public string Street { get;set; }
        public string Line2 { get;set; }
        public string City { get;set; }
        public string State { get;set; }
        public string ZipCode { get;set; }
        public string Start { get;set; }
        public string End { get;set; }

        #endregion
        
        #region ToModel

        public AddressModel ToModel()
        {
            var model = new AddressModel { Soid = Id.ToString() };
            foreach (var update in this.Updates)
                model.Updates.Add(update.ToModel());
            model.CreatedAt = CreatedAt;
            model.CreatedBy = CreatedBy;
            model.CreatedID = CreatedID;
            model.CreatedOn = CreatedOn;
            foreach (var modification in Modifications)
                model.Modifications.Add(modification.ToModel());
            model.Active = Active;
            model.Validated = Validated;
            model.Main = Main;
            model.Owner = Owner;
            model.Street = Street;
            model.Line2 = Line2;
            model.City = City;
            model.State = State;
            model.ZipCode = ZipCode;
            model.Start = Start;
            model.End = End;
            return model;
        }

        #endregion
    }
}
