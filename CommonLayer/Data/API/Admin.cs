/*
 * Wraps the admin models, users and login histories, as search results that carry their model in
 * Data.
 */
using jalneLin.Filing.CommonLayer.Data.API.Base;

namespace jalneLin.Filing.CommonLayer.Data.API.Admin
{
    public class User : BaseAPI<Model.Admin.User>
    {
        public User(Model.Admin.User model) : base(model) { }
    }

    public class LoginHistory : BaseAPI<Model.Admin.LoginHistory>
    {
        public LoginHistory(Model.Admin.LoginHistory model) : base(model) { }
    }
}
