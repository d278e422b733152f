/*
 * Checks that the admin and SQL repositories write a record, read it back unchanged and find it
 * again with Search by one criterion. Each test saves a full record and then a second, different
 * one, so a search that returned everything would fail Assert.Single. Records.AssertStored then
 * compares every member of the saved model with the one read back.
 */
using System;
using System.Linq;
using jalneLin.Filing.CommonLayer.Core.Utility;
using jalneLin.Filing.DataLayer.MongoDB.Admin;
using jalneLin.Filing.DataLayer.MongoDB.SQL;
using Xunit;
using Filter = jalneLin.Filing.CommonLayer.Data.Filter;
using Model = jalneLin.Filing.CommonLayer.Data.Model;

namespace Filing.Tests
{
    [Collection("stand-in")]
    public class AdminTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty database on
        /// the shared StandIn server, and counts of matches cover only what that test saved.
        /// </summary>
        public AdminTests(StandIn standIn)
        {
            standIn.UseNewDatabase();
        }

        [Fact]
        public void UserDB_saves_gets_and_searches()
        {
            var db = new UserDB();
            var user = new Model.Admin.User
            {
                FirstName = "Ada", LastName = "Lovelace", FullName = "Ada Lovelace", EmailAddress = "ada@example.org",
                VerificationToken = "tok", Verified = "yes", UserName = "ada.l", Password = "hash", MFACode = "123456",
                MFACodeTimestamp = "2026-04-15", RoleNames = "admin", MustChangePassword = true, LastLogin = "2026-04-14",
                CreatedBy = "setup", CreatedID = "1", CreatedAt = "office"
            };
            // The lists are filled too, so the comparison covers list members as well as scalar
            // ones.
            user.RoleList.Add("admin");
            user.Scopes.Add("filing");
            user.OldPasswords.Add("old");
            user.Updates.Add(new UpdateResult { UpdatedOn = new DateTime(2026, 4, 15, 9, 0, 0, DateTimeKind.Utc), UpdatedBy = "clerk", UpdatedID = "7", UpdatedAt = "desk" });
            user.Modifications.Add(new UpdateResult { UpdatedBy = "auditor" });
            var id = db.SaveUser(user);
            db.SaveUser(new Model.Admin.User { UserName = "alan" });

            Records.AssertStored(user, db.GetUser(id));
            // "ADA" matches "ada.l" as a case-insensitive substring, while "alan" has no "ada" in
            // it, so exactly one user comes back.
            Assert.Equal(id, Assert.Single(db.Search(new Filter.Admin.User { UserName = "ADA" })).Data.Soid);
        }

        [Fact]
        public void LoginHistoryDB_saves_gets_and_searches()
        {
            var db = new LoginHistoryDB();
            // The 250 milliseconds check that the time keeps its millisecond part through the
            // save, since AssertStored compares LastPing exactly.
            var ping = new DateTime(2026, 4, 15, 10, 30, 0, 250, DateTimeKind.Utc);
            var login = new Model.Admin.LoginHistory { UserSoid = "u1", LastPing = ping, Access = "web", Page = "/home", RemoteHost = "host", IP = "10.0.0.1" };
            var id = db.SaveLoginHistory(login);
            db.SaveLoginHistory(new Model.Admin.LoginHistory { UserSoid = "u1", LastPing = ping.AddSeconds(1) });

            Records.AssertStored(login, db.GetLoginHistory(id));
            // The second record is one second later, so only the record whose LastPing equals ping
            // matches.
            Assert.Equal(id, Assert.Single(db.Search(new Filter.Admin.LoginHistory { LastPing = ping })).Data.Soid);
        }

        [Fact]
        public void SchemaDB_saves_gets_and_pages_tables_and_fields_in_order()
        {
            var db = new SchemaDB();
            var schema = new Model.SQL.Schema();
            foreach (var name in new[] { "Clients", "Returns" })
            {
                var table = new Model.SQL.Table { Name = name };
                table.FieldList.Add(new Model.SQL.Field { ColumnName = "Id", OrdinalPosition = 1, DataType = "int" });
                table.FieldList.Add(new Model.SQL.Field { ColumnName = "Name", OrdinalPosition = 2, ColumnDefault = "''", IsNullable = true, DataType = "varchar", CharacterMaximumLength = 50 });
                schema.TableList.Add(table);
            }
            var id = db.SaveSchema(schema);
            db.SaveSchema(new Model.SQL.Schema());

            var got = db.GetSchema(id);
            // CreatedOn is compared within a millisecond because MongoDB stores dates to the
            // millisecond, while DateTime keeps finer ticks.
            Assert.Equal(schema.CreatedOn, got.CreatedOn, TimeSpan.FromMilliseconds(1));
            Assert.Equal(new[] { "Clients", "Returns" }, got.TableList.Select(t => t.Name));
            Assert.Equal(new[] { "Id", "Name" }, got.TableList[1].FieldList.Select(f => f.ColumnName));
            var field = got.TableList[1].FieldList[1];
            Assert.Equal((2, "''", true, "varchar", (int?)50), (field.OrdinalPosition, field.ColumnDefault, field.IsNullable, field.DataType, field.CharacterMaximumLength));
            // The Id field never set CharacterMaximumLength, so it must read back as null, not
            // zero.
            Assert.Null(got.TableList[0].FieldList[0].CharacterMaximumLength);
            // With PageSize 1 only one schema comes back, and it is the first one saved, not the
            // empty second one.
            Assert.Equal(id, Assert.Single(db.Search(new Filter.SQL.Schema { PageSize = 1 })).Data.Soid);
        }
    }
}
