/*
 * A user account with name, contact, sign-in, verification and MFA fields, plus role, scope and
 * old-password lists.
 */
using System.Collections.Generic;

namespace jalneLin.Filing.CommonLayer.Data.Model.Admin
{
    public class User : Model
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
        private List<string> _RoleList;
        /// <summary>
        /// The getter creates an empty list on first read, so callers can Add without a null check.
        /// Setting null is allowed, and the next read then returns a new empty list. The same holds
        /// for Scopes and OldPasswords.
        /// </summary>
        public List<string> RoleList { get { return _RoleList ??= new List<string>(); } set { _RoleList = value; } }
        public string RoleNames { get; set; }
        private List<string> _Scopes;
        public List<string> Scopes { get { return _Scopes ??= new List<string>(); } set { _Scopes = value; } }
        private List<string> _OldPasswords;
        public List<string> OldPasswords { get { return _OldPasswords ??= new List<string>(); } set { _OldPasswords = value; } }
        public bool MustChangePassword { get; set; }
        public string LastLogin { get; set; }
    }
}
