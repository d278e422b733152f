/*
 * Maps a tax document record between the shared model and the form stored in MongoDB. The record
 * carries file details (name, type, size), its year and status, preparation details, a Data string
 * and the form it belongs to. The constructor copies every property in and ToModel copies the same
 * set back. A property added to one side has to be added to both, or it is dropped when the record
 * is saved and read again.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    /// <summary>
    /// Stored elements that have no matching property here are skipped on read instead of making
    /// deserialization fail.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TaxDocument : BaseObject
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
        /// <summary>
        /// Data is held as an opaque string and copied unchanged both ways; nothing here parses or
        /// checks it.
        /// </summary>
        public string Data { get; set; }
        public string State { get; set; }
        public string Realm { get; set; }
        public string FormKey { get; set; }
        public string FormName { get; set; }
        public string FormDescription { get; set; }

        public TaxDocument() : base() { }

        /// <summary>
        /// Passing null returns at once, leaving strings null, Size and Year zero and the id as the
        /// base constructor set it.
        /// </summary>
        public TaxDocument(CommonLayer.Data.Model.Taxes.TaxDocument taxDocument) : base(taxDocument)
        {
            if (taxDocument is null)
                return;

            if (!taxDocument.Soid.IsNullOrEmpty())
                Id = new ObjectId(taxDocument.Soid);

            Owner = taxDocument.Owner;
            FileName = taxDocument.FileName;
            FileType = taxDocument.FileType;
            Size = taxDocument.Size;
            ReferenceCode = taxDocument.ReferenceCode;
            Year = taxDocument.Year;
            DocumentName = taxDocument.DocumentName;
            Status = taxDocument.Status;
            PreparedOn = taxDocument.PreparedOn;
            PreparedBy = taxDocument.PreparedBy;
            Comments = taxDocument.Comments;
            Data = taxDocument.Data;
            State = taxDocument.State;
            Realm = taxDocument.Realm;
            FormKey = taxDocument.FormKey;
            FormName = taxDocument.FormName;
            FormDescription = taxDocument.FormDescription;
        }

        public CommonLayer.Data.Model.Taxes.TaxDocument ToModel()
        {
            // Audit data (Updates, the Created values and Modifications) is copied out here
            // explicitly, each entry converted by its own ToModel. The constructor does not copy
            // these itself; it passes the model to the base constructor instead.
            var document = new CommonLayer.Data.Model.Taxes.TaxDocument { Soid = Id.ToString() };

            foreach (var update in Updates)
                document.Updates.Add(update.ToModel());

            document.CreatedAt = CreatedAt;
            document.CreatedBy = CreatedBy;
            document.CreatedID = CreatedID;
            document.CreatedOn = CreatedOn;

            foreach (var modification in Modifications)
                document.Modifications.Add(modification.ToModel());

            document.Owner = Owner;
            document.FileName = FileName;
            document.FileType = FileType;
            document.Size = Size;
            document.ReferenceCode = ReferenceCode;
            document.Year = Year;
            document.DocumentName = DocumentName;
            document.Status = Status;
            document.PreparedOn = PreparedOn;
            document.PreparedBy = PreparedBy;
            document.Comments = Comments;
            document.Data = Data;
            document.State = State;
            document.Realm = Realm;
            document.FormKey = FormKey;
            document.FormName = FormName;
            document.FormDescription = FormDescription;

            return document;
        }
    }
}
