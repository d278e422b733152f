/*
 * Fields every shared model inherits: a string Soid, two audit lists created empty on first read,
 * and creation and last-save stamps.
 */
using System;
using System.Collections.Generic;
using jalneLin.Filing.CommonLayer.Core.Utility;

namespace jalneLin.Filing.CommonLayer.Data.Model
{
    /// <summary>
    /// Base of every shared business model: its id and audit fields.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// DocumentList.Save parses this with new ObjectId(soid), so it must be 24 hex digits there
        /// or Save throws.
        /// </summary>
        public string Soid { get; set; }

        private List<UpdateResult> _Updates;
        public List<UpdateResult> Updates { get { return _Updates ??= new List<UpdateResult>(); } set { _Updates = value; } }

        private List<UpdateResult> _Modifications;
        public List<UpdateResult> Modifications { get { return _Modifications ??= new List<UpdateResult>(); } set { _Modifications = value; } }

        public DateTime CreatedOn { get; set; }
        public string CreatedID { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedAt { get; set; }
        public DateTime LastSavedOn { get; set; }
    }
}
