/*
 * Stores and queries user accounts in MongoDB. Search builds an AND of optional filter conditions
 * and returns one page of API objects. Most conditions are case-insensitive literal substring
 * matches, and MustChangePassword is an exact boolean match. GetUser and SaveUser load and store a
 * single user by ObjectId string. Model.User is the stored form; it maps every field and copies
 * the role, scope and old-password lists in both directions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using MongoDB.Bson;
using jalneLin.Filing.CommonLayer.Core.Extensions;

namespace jalneLin.Filing.DataLayer.MongoDB.Admin
{
	public class UserDB : DocumentList<Model.User>
	{
		public UserDB() : base(new Model.User())
		{
		}

		/// <summary>
		/// Each non-empty string on the filter adds one condition, and all of them must hold. A
		/// filter with nothing set returns an unconditioned page, still limited by PageSize.
		/// </summary>
		public IEnumerable<jalneLin.Filing.CommonLayer.Data.API.Admin.User> Search(jalneLin.Filing.CommonLayer.Data.Filter.Admin.User filter)
		{
			var coll = GetCollection();

			var fb = Builders<Model.User>.Filter;
			var fbuilds = new List<FilterDefinition<Model.User>>();

			if (!StringHelper.IsNullOrEmpty(filter.FirstName))
			{
				// Escaping keeps characters such as the dot literal, so searching ann.lee matches
				// exactly that text, in any case, anywhere in the field.
				var rgx = new BsonRegularExpression(Regex.Escape(filter.FirstName), "i");
				fbuilds.Add(fb.Regex("FirstName", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.LastName))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.LastName), "i");
				fbuilds.Add(fb.Regex("LastName", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.FullName))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.FullName), "i");
				fbuilds.Add(fb.Regex("FullName", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.EmailAddress))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.EmailAddress), "i");
				fbuilds.Add(fb.Regex("EmailAddress", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.VerificationToken))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.VerificationToken), "i");
				fbuilds.Add(fb.Regex("VerificationToken", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.Verified))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.Verified), "i");
				fbuilds.Add(fb.Regex("Verified", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.UserName))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.UserName), "i");
				fbuilds.Add(fb.Regex("UserName", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.Password))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.Password), "i");
				fbuilds.Add(fb.Regex("Password", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.MFACode))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.MFACode), "i");
				fbuilds.Add(fb.Regex("MFACode", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.MFACodeTimestamp))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.MFACodeTimestamp), "i");
				fbuilds.Add(fb.Regex("MFACodeTimestamp", rgx));
			}

			// RoleNames is a single string field, so this matches text inside that string, not
			// entries of RoleList.
			if (!StringHelper.IsNullOrEmpty(filter.RoleNames))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.RoleNames), "i");
				fbuilds.Add(fb.Regex("RoleNames", rgx));
			}

			if (filter.MustChangePassword.HasValue)
			{
				// MustChangePassword is nullable on the filter. Null leaves it out, while false
				// adds a condition that matches only users whose flag is off.
				fbuilds.Add(fb.Eq("MustChangePassword", filter.MustChangePassword.Value));
			}

			if (!StringHelper.IsNullOrEmpty(filter.LastLogin))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.LastLogin), "i");
				fbuilds.Add(fb.Regex("LastLogin", rgx));
			}

			
			if (fbuilds.Any())
			{
				var f = fb.And(fbuilds);
				// With PageNumber 0 and PageSize 25, nothing is skipped and at most the first 25
				// matches are returned. Page 3 skips 75.
				var models = coll.Find(f)
					.Skip(filter.PageNumber * filter.PageSize)
					.Limit(filter.PageSize)
					.ToList();
				foreach (var model in models)
				{
					yield return new jalneLin.Filing.CommonLayer.Data.API.Admin.User(model.ToModel());
				}
			}
			else
			{
				var models = coll.Find(_ => true)
					.Skip(filter.PageNumber * filter.PageSize)
					.Limit(filter.PageSize)
					.ToList();
				foreach (var model in models)
				{
					yield return new jalneLin.Filing.CommonLayer.Data.API.Admin.User(model.ToModel());
				}
			}
		}

		/// <summary>
		/// This has two failure paths. An unparseable id throws Invalid Soid, and a parseable id
		/// with no stored user throws the not-found message with the id appended.
		/// </summary>
		public CommonLayer.Data.Model.Admin.User GetUser(string soid)
		{
			var oid = new ObjectId();

			if (ObjectId.TryParse(soid, out oid)==true)
			{
				var o = new UserDB();
				var model = o.GetDocument(oid);
				if (model == null) throw new Exception("User not found for ID " + soid);
				return model.ToModel();
			}
			throw new Exception("Invalid Soid");
		}

		public string SaveUser(CommonLayer.Data.Model.Admin.User value)
		{
			// An existing CreatedOn is kept and only a DateTime.MinValue one is filled in.
			// LastSavedOn changes on every save.
			if (value.CreatedOn == DateTime.MinValue) value.CreatedOn = DateTime.UtcNow;
			value.LastSavedOn = DateTime.UtcNow;
			var _User = new Model.User(value);
			var o = new jalneLin.Filing.DataLayer.MongoDB.Admin.UserDB();
			// Writing the Id back means the caller's object and the returned string both identify
			// the stored document.
			value.Soid = _User.Id.ToString();
			o.Save(_User, value.Soid);
			return _User.Id.ToString();
		}
	} // End UserDB
} // End Namespace

namespace jalneLin.Filing.DataLayer.MongoDB.Admin.Model
{
	[global::MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
	public class User : BaseDocument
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
		/// The getter creates an empty list when the field is null, so callers can add without a
		/// null check. Assigning null only yields a fresh empty list on the next read.
		/// </summary>
		public List<string> RoleList { get { return _RoleList ?? (_RoleList = new List<string>()); } set { _RoleList = value; } }
		public string RoleNames { get; set; }
		private List<string> _Scopes;
		public List<string> Scopes { get { return _Scopes ?? (_Scopes = new List<string>()); } set { _Scopes = value; } }
		private List<string> _OldPasswords;
		public List<string> OldPasswords { get { return _OldPasswords ?? (_OldPasswords = new List<string>()); } set { _OldPasswords = value; } }
		public bool MustChangePassword { get; set; }
		public string LastLogin { get; set; }

		public User() : base() { }
		public User(CommonLayer.Data.Model.Admin.User user) : base(user)
		{
			if (user == null) return;
			// Parsing the Soid into Id makes a save of an existing user target the same document.
			// An invalid ObjectId string throws here.
			if (!StringHelper.IsNullOrEmpty(user.Soid)) Id = new ObjectId(user.Soid);
			this.FirstName = user.FirstName;
			this.LastName = user.LastName;
			this.FullName = user.FullName;
			this.EmailAddress = user.EmailAddress;
			this.VerificationToken = user.VerificationToken;
			this.Verified = user.Verified;
			this.UserName = user.UserName;
			this.Password = user.Password;
			this.MFACode = user.MFACode;
			this.MFACodeTimestamp = user.MFACodeTimestamp;
			// Entries are copied into this document's own list instead of sharing the caller's
			// list, so later changes to the caller's list do not reach the document. The same
			// holds for Scopes and OldPasswords below.
			foreach (var l in user.RoleList) this.RoleList.Add(l);
			this.RoleNames = user.RoleNames;
			foreach (var l in user.Scopes) this.Scopes.Add(l);
			foreach (var l in user.OldPasswords) this.OldPasswords.Add(l);
			this.MustChangePassword = user.MustChangePassword;
			this.LastLogin = user.LastLogin;
		}

		/// <summary>
		/// Builds a fresh common model from the stored document. Id becomes its string form, and
		/// each Updates and Modifications entry is converted through its own ToModel.
		/// </summary>
		public CommonLayer.Data.Model.Admin.User ToModel()
		{
			var value = new jalneLin.Filing.CommonLayer.Data.Model.Admin.User();
			value.Soid = this.Id.ToString();
			foreach (var u in this.Updates) value.Updates.Add(u.ToModel());
			value.CreatedAt = this.CreatedAt;
			value.CreatedBy = this.CreatedBy;
			value.CreatedID = this.CreatedID;
			value.CreatedOn = this.CreatedOn;
			foreach (var u in this.Modifications) value.Modifications.Add(u.ToModel());
			value.FirstName = this.FirstName;
			value.LastName = this.LastName;
			value.FullName = this.FullName;
			value.EmailAddress = this.EmailAddress;
			value.VerificationToken = this.VerificationToken;
			value.Verified = this.Verified;
			value.UserName = this.UserName;
			value.Password = this.Password;
			value.MFACode = this.MFACode;
			value.MFACodeTimestamp = this.MFACodeTimestamp;
			// The lists are copied entry by entry, so changing the returned model's lists leaves
			// this document's lists unchanged.
			foreach (var l in this.RoleList) value.RoleList.Add(l);
			value.RoleNames = this.RoleNames;
			foreach (var l in this.Scopes) value.Scopes.Add(l);
			foreach (var l in this.OldPasswords) value.OldPasswords.Add(l);
			value.MustChangePassword = this.MustChangePassword;
			value.LastLogin = this.LastLogin;

			return value;
		}
	} // End Class
} // End Namespace
