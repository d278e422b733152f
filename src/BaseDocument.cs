/*
 * Base for stored MongoDB documents. It records in Stamp the UTC time each instance is built, and
 * it can take the creation fields, the last-save time and the change history from a Model.
 */
using MongoDB.Bson;
using jalneLin.Filing.CommonLayer.Data;
using jalneLin.Filing.CommonLayer.Data.Model;
using System;

namespace jalneLin.Filing.DataLayer.MongoDB
{
    public class BaseDocument : BaseObject
    {
        public DateTime Stamp { get; internal set; }

        protected BaseDocument():base()
        {
            Stamp = DateTime.UtcNow;
        }

        /// <summary>
        /// Chaining to this() sets Stamp before anything else. Each entry in model.Updates and
        /// model.Modifications is wrapped in a new UpdateResult rather than added as it is.
        /// </summary>
        protected BaseDocument(Model model):this()
        {
            foreach(var item in model.Updates)
            {
                Updates.Add(new CommonLayer.Core.Utility.UpdateResult(item));
            }

            CreatedOn = model.CreatedOn;
            CreatedID = model.CreatedID;
            CreatedBy = model.CreatedBy;
            CreatedAt = model.CreatedAt;
            LastSavedOn = model.LastSavedOn;
            foreach (var item in model.Modifications)
            {
                Modifications.Add(new CommonLayer.Core.Utility.UpdateResult(item));
            }
        }
    }
}
