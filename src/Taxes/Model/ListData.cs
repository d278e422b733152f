/*
 * Converts one entry of a named lookup list between the shared Taxes data model and MongoDB. Each
 * entry carries ListName, a Sequence number, a Value with its Label, and a Comment. The
 * constructor copies these fields in and parses Soid into Id. ToModel copies them out again and
 * adds the converted audit lists and the Created fields.
 */
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.Taxes;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

using TheExtensions = jalneLin.Filing.CommonLayer.Core.Extensions;
using DataModel = jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace jalneLin.Filing.DataLayer.MongoDB.Taxes.Model
{
    /// <summary>
    /// Stored fields with no matching property are ignored during deserialization.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class ListData : BaseDocument
    {
        public string ListName {get; set;}
         
        public int Sequence {get; set;}
         
        public string Value {get; set;}
         
        public string Label {get; set;}
         
        public string Comment {get; set;}
         
        #region [ Constructor(s) ]
        public ListData()
        {
        }

        public ListData(DataModel.ListData listData) : base(listData)
        {
            // A null source exits after the base constructor has run and leaves all entry fields
            // at their defaults, for example Sequence at 0.
            if (listData == null)
            {
                return;
            }
             
            // The Soid text is parsed only when it is non-empty. Text that is not a valid ObjectId
            // makes the constructor throw.
            if (!TheExtensions.StringHelper.IsNullOrEmpty(listData.Soid))
            {
                Id = new ObjectId(listData.Soid);
            }
            
            ListName = listData.ListName;
            
            // Sequence is copied as given. Nothing here checks for duplicates or gaps inside a
            // list.
            Sequence = listData.Sequence;
            
            Value = listData.Value;
            
            Label = listData.Label;
            
            Comment = listData.Comment;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.ListData ToModel()
        {
            var model = new DataModel.ListData
            {
                Soid = Id.ToString(),
                ListName = ListName,
                Sequence = Sequence,
                Value = Value,
                Label = Label,
                Comment = Comment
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
            
            return model;
        }
        #endregion
		
    }
}
