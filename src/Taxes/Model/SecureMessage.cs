/*
 * Converts a secure message between the shared Taxes data model and MongoDB. The message holds
 * SentOn, From, Subject and Body strings. The constructor copies them in and turns Soid into Id.
 * ToModel copies them back out with the converted audit lists and Created fields.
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
    /// Extra stored fields are dropped when a message is read instead of raising an error.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class SecureMessage : BaseDocument
    {
        public string SentOn {get; set;}
         
        public string From {get; set;}
         
        public string Subject {get; set;}
         
        /// <summary>
        /// Body is copied verbatim in both directions, and nothing in this class transforms or
        /// checks it.
        /// </summary>
        public string Body {get; set;}
         
        #region [ Constructor(s) ]
        public SecureMessage()
        {
        }

        public SecureMessage(DataModel.SecureMessage secureMessage) : base(secureMessage)
        {
            // With a null source the base constructor still runs, then all message fields stay
            // null.
            if (secureMessage == null)
            {
                return;
            }
             
            // A non-empty Soid is parsed into Id and must be a valid ObjectId string, or the
            // constructor throws.
            if (!TheExtensions.StringHelper.IsNullOrEmpty(secureMessage.Soid))
            {
                Id = new ObjectId(secureMessage.Soid);
            }
            
            SentOn = secureMessage.SentOn;
            
            From = secureMessage.From;
            
            Subject = secureMessage.Subject;
            
            Body = secureMessage.Body;
            
        }
        #endregion

        #region [ Casting Method(s) ]
        public DataModel.SecureMessage ToModel()
        {
            var model = new DataModel.SecureMessage
            {
                Soid = Id.ToString(),
                SentOn = SentOn,
                From = From,
                Subject = Subject,
                Body = Body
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
