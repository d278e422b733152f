/*
 * Checks, each through one repository, how Get fails, how Save chooses or keeps an id and sets
 * CreatedOn and LastSavedOn, how Search combines, matches and pages its criteria, and how nested
 * Updates and Modifications round-trip. Each test runs on a database of its own, so every count
 * covers only the records that test saved.
 */
using System;
using System.Linq;
using jalneLin.Filing.CommonLayer.Core.Utility;
using jalneLin.Filing.DataLayer.MongoDB.Taxes;
using Xunit;
using Filter = jalneLin.Filing.CommonLayer.Data.Filter.Taxes;
using Model = jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace Filing.Tests
{
    /// <summary>
    /// The rules that every repository class shares, each checked once through one of them.
    /// </summary>
    [Collection("stand-in")]
    public class RulesTests
    {
        public RulesTests(StandIn standIn)
        {
            standIn.UseNewDatabase();
        }

        [Fact]
        public void Get_throws_for_an_unparsable_id_and_for_a_missing_record()
        {
            var db = new ReportDB();
            // An id that does not parse and an id that parses but was never saved both fail with a
            // plain Exception, with different messages; the second message ends with the id asked
            // for.
            Assert.Equal("Invalid Soid", Assert.Throws<Exception>(() => db.GetReport("not-an-id")).Message);
            var missing = MongoDB.Bson.ObjectId.GenerateNewId().ToString();
            Assert.Equal("Report not found for ID " + missing, Assert.Throws<Exception>(() => db.GetReport(missing)).Message);
        }

        [Fact]
        public void Save_takes_a_new_id_for_a_blank_Soid_and_replaces_the_record_for_a_set_one()
        {
            var db = new ReportDB();
            var report = new Model.Report { Name = "Draft" };
            var id = db.SaveReport(report);
            // Save writes the new id back into the model, so a later Save of the same object
            // replaces the record instead of inserting another.
            Assert.Equal(id, report.Soid);
            Assert.NotEqual(id, db.SaveReport(new Model.Report { Name = "Other" }));

            report.Name = "Final";
            Assert.Equal(id, db.SaveReport(report));
            Assert.Equal("Final", db.GetReport(id).Name);
            // The count is two, not three, because the second save of report replaced the first.
            Assert.Equal(2, db.Search(new Filter.Report()).Count());
        }

        [Fact]
        public void Save_keeps_a_set_CreatedOn_and_sets_an_unset_one()
        {
            var db = new ReportDB();
            var created = new DateTime(2025, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            var kept = new Model.Report { CreatedOn = created };
            var unset = new Model.Report();
            var before = DateTime.UtcNow;
            db.SaveReport(kept);
            db.SaveReport(unset);

            // A CreatedOn that is already set is left as it was, while an unset one gets the time
            // of the save, checked to fall between before and now.
            Assert.Equal(created, kept.CreatedOn);
            Assert.InRange(unset.CreatedOn, before, DateTime.UtcNow);
            Assert.InRange(kept.LastSavedOn, before, DateTime.UtcNow);
            Assert.Equal(created, db.GetReport(kept.Soid).CreatedOn);
            // LastSavedOn is read from the stored document itself, found by its ObjectId, and
            // compared within a millisecond because MongoDB keeps no finer time.
            Assert.Equal(unset.LastSavedOn, db.GetDocument(MongoDB.Bson.ObjectId.Parse(unset.Soid)).LastSavedOn, TimeSpan.FromMilliseconds(1));
        }

        [Fact]
        public void Search_joins_criteria_with_and_and_matches_text_as_a_literal_case_insensitive_substring()
        {
            var db = new TaxFormDB();
            var both = db.SaveTaxForm(new Model.TaxForm { FormID = "Sched A.B", Realm = "Federal" });
            db.SaveTaxForm(new Model.TaxForm { FormID = "Sched AxB", Realm = "Federal" });
            db.SaveTaxForm(new Model.TaxForm { FormID = "Sched A.B", Realm = "State" });

            // Only the Federal form named "Sched A.B" meets both criteria. The dot must be taken
            // literally, since "Sched AxB" would match it if the dot were a regex wildcard.
            Assert.Equal(new[] { both }, db.Search(new Filter.TaxForm { FormID = "a.b", Realm = "FED" }).Select(f => f.Data.Soid));
            // Without Realm, the State form matches too, giving 2.
            Assert.Equal(2, db.Search(new Filter.TaxForm { FormID = "a.b" }).Count());
        }

        [Fact]
        public void Search_leaves_out_a_null_number_or_boolean_and_matches_a_set_zero_or_false()
        {
            var db = new TaxFormDB();
            var zero = db.SaveTaxForm(new Model.TaxForm { Sequence = 0, Billable = false });
            db.SaveTaxForm(new Model.TaxForm { Sequence = 1, Billable = true });

            // An empty filter leaves out the null Sequence and Billable and returns both records.
            Assert.Equal(2, db.Search(new Filter.TaxForm()).Count());
            // A zero that is set counts as a real criterion and is not treated as unset; the same
            // holds for false below.
            Assert.Equal(zero, Assert.Single(db.Search(new Filter.TaxForm { Sequence = 0 })).Data.Soid);
            Assert.Equal(zero, Assert.Single(db.Search(new Filter.TaxForm { Billable = false })).Data.Soid);
        }

        [Fact]
        public void Search_pages_by_PageNumber_times_PageSize()
        {
            var db = new ListDataDB();
            for (var sequence = 0; sequence < 5; sequence++)
                db.SaveListData(new Model.ListData { ListName = "Pages", Sequence = sequence });

            // Records skipped are PageNumber times PageSize: page 1 of size 2 skips 2 records and
            // returns sequences 2 and 3, while page 2 skips 4 and returns only 4. The ListName
            // "pages" matches "Pages" regardless of case.
            Assert.Equal(new[] { 2, 3 }, db.Search(new Filter.ListData { ListName = "pages", PageNumber = 1, PageSize = 2 }).Select(l => l.Data.Sequence));
            Assert.Equal(new[] { 4 }, db.Search(new Filter.ListData { PageNumber = 2, PageSize = 2 }).Select(l => l.Data.Sequence));
        }

        [Fact]
        public void Updates_and_Modifications_survive_a_round_trip_on_nested_parts_and_a_missing_spouse_reads_back_empty()
        {
            var db = new IndividualDB();
            var individual = new Model.Individual { Taxpayer = new Model.Taxpayer { FirstName = "Ada" } };
            individual.Taxpayer.Updates.Add(new UpdateResult { UpdatedOn = new DateTime(2026, 4, 15, 0, 0, 0, DateTimeKind.Utc), UpdatedID = "1", UpdatedBy = "clerk", UpdatedAt = "desk" });
            individual.Taxpayer.Modifications.Add(new UpdateResult { UpdatedBy = "auditor" });

            var got = db.GetIndividual(db.SaveIndividual(individual));
            Assert.Equivalent(individual.Taxpayer.Updates, got.Taxpayer.Updates, strict: true);
            Assert.Equivalent(individual.Taxpayer.Modifications, got.Taxpayer.Modifications, strict: true);
            // Spouse was never set, yet it reads back as an object with null members rather than
            // as null.
            Assert.Null(got.Spouse.FirstName);
        }
    }
}
