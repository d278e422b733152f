/*
 * Stores and queries login history records in a MongoDB collection. Search turns a filter into an
 * AND of conditions, returns one page, and converts each stored document to the common model and
 * then to the API type. GetLoginHistory and SaveLoginHistory load and store a single record by its
 * ObjectId string. Both go through Model.LoginHistory, which maps the fields in both directions.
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
	public class LoginHistoryDB : DocumentList<Model.LoginHistory>
	{
		public LoginHistoryDB() : base(new Model.LoginHistory())
		{
		}

		/// <summary>
		/// Because of yield return, the query runs only when the caller starts enumerating. The
		/// whole page is then read with ToList before the first item is returned.
		/// </summary>
		public IEnumerable<jalneLin.Filing.CommonLayer.Data.API.Admin.LoginHistory> Search(jalneLin.Filing.CommonLayer.Data.Filter.Admin.LoginHistory filter)
		{
			var coll = GetCollection();

			var fb = Builders<Model.LoginHistory>.Filter;
			var fbuilds = new List<FilterDefinition<Model.LoginHistory>>();

			if (!StringHelper.IsNullOrEmpty(filter.UserSoid))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.UserSoid), "i");
				fbuilds.Add(fb.Regex("UserSoid", rgx));
			}

			if (filter.LastPing.HasValue)
			{
				// This is an exact equality on the stored instant, not a range, so only records
				// whose LastPing equals this time match.
				fbuilds.Add(fb.Eq("LastPing", new BsonDateTime(filter.LastPing.Value)));
			}

			if (!StringHelper.IsNullOrEmpty(filter.Access))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.Access), "i");
				fbuilds.Add(fb.Regex("Access", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.Page))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.Page), "i");
				fbuilds.Add(fb.Regex("Page", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.RemoteHost))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.RemoteHost), "i");
				fbuilds.Add(fb.Regex("RemoteHost", rgx));
			}

			if (!StringHelper.IsNullOrEmpty(filter.IP))
			{
				var rgx = new BsonRegularExpression(Regex.Escape(filter.IP), "i");
				fbuilds.Add(fb.Regex("IP", rgx));
			}

			
			// When no filter field is set, the else branch matches every document. Both branches
			// page and convert the same way.
			if (fbuilds.Any())
			{
				var f = fb.And(fbuilds);
				// Paging is zero-based: PageNumber 2 with PageSize 20 skips 40 documents and
				// returns at most the 41st to 60th. No sort is given, so page contents follow the
				// server's return order.
				var models = coll.Find(f)
					.Skip(filter.PageNumber * filter.PageSize)
					.Limit(filter.PageSize)
					.ToList();
				foreach (var model in models)
				{
					yield return new jalneLin.Filing.CommonLayer.Data.API.Admin.LoginHistory(model.ToModel());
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
					yield return new jalneLin.Filing.CommonLayer.Data.API.Admin.LoginHistory(model.ToModel());
				}
			}
		}

		/// <summary>
		/// A string that is not an ObjectId throws Invalid Soid. A valid id with no stored document
		/// throws the not-found message instead.
		/// </summary>
		public CommonLayer.Data.Model.Admin.LoginHistory GetLoginHistory(string soid)
		{
			var oid = new ObjectId();

			if (ObjectId.TryParse(soid, out oid)==true)
			{
				var o = new LoginHistoryDB();
				var model = o.GetDocument(oid);
				if (model == null) throw new Exception("LoginHistory not found for ID " + soid);
				return model.ToModel();
			}
			throw new Exception("Invalid Soid");
		}

		public string SaveLoginHistory(CommonLayer.Data.Model.Admin.LoginHistory value)
		{
			// A CreatedOn still at DateTime.MinValue counts as unset and gets the current UTC
			// time. LastSavedOn is refreshed on every save.
			if (value.CreatedOn == DateTime.MinValue) value.CreatedOn = DateTime.UtcNow;
			value.LastSavedOn = DateTime.UtcNow;
			var _LoginHistory = new Model.LoginHistory(value);
			var o = new jalneLin.Filing.DataLayer.MongoDB.Admin.LoginHistoryDB();
			// The Id is written back to the caller's object before saving, so value.Soid and the
			// returned string name the same record.
			value.Soid = _LoginHistory.Id.ToString();
			o.Save(_LoginHistory, value.Soid);
			return _LoginHistory.Id.ToString();
		}
	} // End LoginHistoryDB
} // End Namespace

namespace jalneLin.Filing.DataLayer.MongoDB.Admin.Model
{
	[global::MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
	public class LoginHistory : BaseDocument
	{
		public string UserSoid { get; set; }
		public DateTime LastPing { get; set; }
		public string Access { get; set; }
		public string Page { get; set; }
		public string RemoteHost { get; set; }
		public string IP { get; set; }

		public LoginHistory() : base() { }
		public LoginHistory(CommonLayer.Data.Model.Admin.LoginHistory loginHistory) : base(loginHistory)
		{
			if (loginHistory == null) return;
			// A non-empty Soid becomes the document Id, so re-saving a loaded record targets it
			// again. A Soid that is not a valid ObjectId makes this throw.
			if (!StringHelper.IsNullOrEmpty(loginHistory.Soid)) Id = new ObjectId(loginHistory.Soid);
			this.UserSoid = loginHistory.UserSoid;
			this.LastPing = loginHistory.LastPing;
			this.Access = loginHistory.Access;
			this.Page = loginHistory.Page;
			this.RemoteHost = loginHistory.RemoteHost;
			this.IP = loginHistory.IP;
		}

		public CommonLayer.Data.Model.Admin.LoginHistory ToModel()
		{
			var value = new jalneLin.Filing.CommonLayer.Data.Model.Admin.LoginHistory();
			value.Soid = this.Id.ToString();
			foreach (var u in this.Updates) value.Updates.Add(u.ToModel());
			value.CreatedAt = this.CreatedAt;
			value.CreatedBy = this.CreatedBy;
			value.CreatedID = this.CreatedID;
			value.CreatedOn = this.CreatedOn;
			foreach (var u in this.Modifications) value.Modifications.Add(u.ToModel());
			value.UserSoid = this.UserSoid;
			value.LastPing = this.LastPing;
			value.Access = this.Access;
			value.Page = this.Page;
			value.RemoteHost = this.RemoteHost;
			value.IP = this.IP;

			return value;
		}
	} // End Class
} // End Namespace
