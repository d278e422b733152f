using System;

namespace jalneLin.Filing.CommonLayer.Core.Utility
{
    /// <summary>
    /// One audit entry: who changed a record, when and from where.
    /// </summary>
    public class UpdateResult
    {
        public DateTime UpdatedOn { get; set; }
        public string UpdatedID { get; set; }
        public string UpdatedBy { get; set; }
        public string UpdatedAt { get; set; }

        public UpdateResult() { }

        public UpdateResult(UpdateResult update)
        {
            UpdatedOn = update.UpdatedOn;
            UpdatedID = update.UpdatedID;
            UpdatedBy = update.UpdatedBy;
            UpdatedAt = update.UpdatedAt;
        }

        /// <summary>
        /// Returns a copy, so the stored entry and the model's entry are never shared.
        /// </summary>
        public UpdateResult ToModel()
        {
            return new UpdateResult(this);
        }
    }
}
