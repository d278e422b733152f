/*
 * Search filters for users and login histories. Each adds to BaseFilter's paging one property per
 * field of the matching model, leaving out the model's list fields.
 */
using System;

namespace jalneLin.Filing.CommonLayer.Data.Filter.Admin
{
    public class User : BaseFilter
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string EmailAddress { get; set; }
        public string VerificationToken { get; set; }
        public string Verified { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string MFACode { get; set; }
        public string MFACodeTimestamp { get; set; }
        public string RoleNames { get; set; }
        /// <summary>
        /// Nullable where the model's field is a plain bool, so a filter can carry no value for it
        /// at all.
        /// </summary>
        public bool? MustChangePassword { get; set; }
        public string LastLogin { get; set; }
    }

    public class LoginHistory : BaseFilter
    {
        public string UserSoid { get; set; }
        /// <summary>
        /// DateTime? for the same reason: the model's LastPing is a plain DateTime, which always
        /// holds some value.
        /// </summary>
        public DateTime? LastPing { get; set; }
        public string Access { get; set; }
        public string Page { get; set; }
        public string RemoteHost { get; set; }
        public string IP { get; set; }
    }
}
