using System;
using System.Collections.Generic;
using MongoDB.Bson;
using jalneLin.Filing.CommonLayer.Core.Utility;
using jalneLin.Filing.CommonLayer.Data.Model;

namespace jalneLin.Filing.DataLayer.MongoDB
{
    /// <summary>
    /// Stored base of every document and embedded object: its id (stored as _id) and the audit
    /// fields of the shared Model.
    /// </summary>
    public class BaseObject
    {
        public ObjectId Id { get; set; }

        private List<UpdateResult> _Updates;
        public List<UpdateResult> Updates { get { return _Updates ??= new List<UpdateResult>(); } set { _Updates = value; } }

        private List<UpdateResult> _Modifications;
        public List<UpdateResult> Modifications { get { return _Modifications ??= new List<UpdateResult>(); } set { _Modifications = value; } }

        public DateTime CreatedOn { get; set; }
        public string CreatedID { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedAt { get; set; }
        public DateTime LastSavedOn { get; set; }

        public BaseObject()
        {
            Id = ObjectId.GenerateNewId();
        }

        /// <summary>
        /// Copies the model's audit fields; a null model keeps only the new Id.
        /// </summary>
        public BaseObject(Model model) : this()
        {
            if (model == null) return;
            model.Updates.ForEach(item => Updates.Add(new UpdateResult(item)));
            model.Modifications.ForEach(item => Modifications.Add(new UpdateResult(item)));
            CreatedOn = model.CreatedOn;
            CreatedID = model.CreatedID;
            CreatedBy = model.CreatedBy;
            CreatedAt = model.CreatedAt;
            LastSavedOn = model.LastSavedOn;
        }
    }
}
