/*
 * One recorded user visit: the user's Soid, when last seen, access, page, remote host and IP.
 */
using System;

namespace jalneLin.Filing.CommonLayer.Data.Model.Admin
{
    public class LoginHistory : Model
    {
        public string UserSoid { get; set; }
        public DateTime LastPing { get; set; }
        public string Access { get; set; }
        public string Page { get; set; }
        public string RemoteHost { get; set; }
        public string IP { get; set; }
    }
}
