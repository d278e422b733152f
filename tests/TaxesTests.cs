/*
 * Checks that each Taxes repository saves a record, returns it unchanged by id and finds it by one
 * filter criterion. Every test saves a filled record and then a second one that differs in the
 * searched member, so Assert.Single proves the criterion excludes the second. Records.AssertStored
 * compares all members of the saved and the read models, with CreatedOn and LastSavedOn handled on
 * their own.
 */
using System;
using jalneLin.Filing.DataLayer.MongoDB.Taxes;
using Xunit;
using Filter = jalneLin.Filing.CommonLayer.Data.Filter.Taxes;
using Model = jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace Filing.Tests
{
    [Collection("stand-in")]
    public class TaxesTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts on a new, empty database
        /// on the shared StandIn server.
        /// </summary>
        public TaxesTests(StandIn standIn)
        {
            standIn.UseNewDatabase();
        }

        /// <summary>
        /// Nested parts get a generated ObjectId string as their Soid, so their ids are compared
        /// after the round trip like any other member.
        /// </summary>
        private static string NewSoid() => MongoDB.Bson.ObjectId.GenerateNewId().ToString();

        [Fact]
        public void CheckDB_saves_gets_and_searches()
        {
            var db = new CheckDB();
            // Both checks carry the same Amount and Status, so only Recipient can tell them apart
            // in the search.
            var check = new Model.Check { Recipient = "Ada Lovelace", Amount = 120.25f, Status = "Sent", SentOn = "2026-04-15" };
            var id = db.SaveCheck(check);
            db.SaveCheck(new Model.Check { Recipient = "Alan Turing", Amount = 120.25f, Status = "Sent" });

            Records.AssertStored(check, db.GetCheck(id));
            // "lovelace" is found inside "Ada Lovelace" regardless of case, while "Alan Turing"
            // has no such substring.
            Assert.Equal(id, Assert.Single(db.Search(new Filter.Check { Recipient = "lovelace" })).Data.Soid);
        }

        [Fact]
        public void IndividualDB_saves_gets_and_searches_with_everything_nested()
        {
            var db = new IndividualDB();
            // Every member of the individual and of each nested part is set, so AssertStored
            // checks the whole nested structure, including each list.
            var individual = new Model.Individual
            {
                Preparer = "Grace", Status = "Filed", IndividualReturns = 2, BusinessReturns = 1, RejectedReturns = 0,
                Taxpayer = new Model.Taxpayer
                {
                    Soid = NewSoid(), Reference = "R1", FilingStatus = "Married", SSN = "111", FirstName = "Ada", MiddleName = "A", LastName = "Lovelace",
                    LastName2 = "Byron", DateOfBirth = "1815-12-10", DateOfDeath = "", Occupation = "Analyst", Disabled = true, FulltimeStudent = true,
                    ChildcareExpenses = "100", MonthAtHome = 12, Blind = true, PECFContributor = true, DigitalAssetReceived = true, DigitalAssetSold = true,
                    HealthInsurance = true, LivedWithSpouse = true, AlternateContact = "Mary"
                },
                Spouse = new Model.Taxpayer { Soid = NewSoid(), FirstName = "William", SSN = "222" }
            };
            individual.DependentList.Add(new Model.Dependent { Soid = NewSoid(), FirstName = "Byron", LastName = "King", SSN = "333", DateOfBirth = "1836", DateOfDeath = "1862", Relationship = "Son", MonthsAtHome = "12" });
            individual.AddressList.Add(new Model.Address { Soid = NewSoid(), Active = true, Validated = true, Main = true, Owner = "Ada", Street = "1 Main St", Line2 = "Apt 2", City = "London", State = "LN", ZipCode = "12345", Start = "2020", End = "2030" });
            individual.PhoneNumberList.Add(new Model.PhoneNumber { Soid = NewSoid(), Active = true, Validated = true, Main = true, Owner = "Ada", Type = "Home", Number = "555-0100", Extension = "9" });
            individual.EmailAddressList.Add(new Model.EmailAddress { Soid = NewSoid(), Active = true, Validated = true, Main = true, Owner = "Ada", Type = "Work", Address = "ada@example.org" });
            individual.IdentificationList.Add(new Model.Identification { Soid = NewSoid(), Owner = "Ada", Type = "Passport", Number = "P1", IssuedAt = "UK", IssuedOn = "2020", ExpiresOn = "2030" });
            // Size is larger than int.MaxValue, so it round-trips only if it is kept as a 64-bit
            // number.
            individual.TaxDocumentList.Add(new Model.TaxDocument
            {
                Soid = NewSoid(), Owner = "Ada", FileName = "w2.pdf", FileType = "pdf", Size = 5000000000L, ReferenceCode = "RC", Year = 2025, DocumentName = "W-2",
                Status = "Received", PreparedOn = "2026-01-01", PreparedBy = "Grace", Comments = "ok", Data = "{}", State = "CA", Realm = "Federal",
                FormKey = "W2", FormName = "Wages", FormDescription = "Wage statement"
            });
            var id = db.SaveIndividual(individual);
            // The second individual differs in Preparer, so the search on "grace" can match only
            // the first.
            db.SaveIndividual(new Model.Individual { Preparer = "Hopper", Status = "Filed" });

            Records.AssertStored(individual, db.GetIndividual(id));
            Assert.Equal(id, Assert.Single(db.Search(new Filter.Individual { Preparer = "grace" })).Data.Soid);
        }

        [Fact]
        public void ListDataDB_saves_gets_and_searches()
        {
            var db = new ListDataDB();
            var listData = new Model.ListData { ListName = "States", Sequence = 3, Value = "CA", Label = "California", Comment = "west" };
            var id = db.SaveListData(listData);
            db.SaveListData(new Model.ListData { ListName = "States", Sequence = 4, Value = "NY", Label = "New York" });

            Records.AssertStored(listData, db.GetListData(id));
            // "cali" is a substring of "California" but not of "New York".
            Assert.Equal(id, Assert.Single(db.Search(new Filter.ListData { Label = "cali" })).Data.Soid);
        }

        [Fact]
        public void PaymentDB_saves_gets_and_searches()
        {
            var db = new PaymentDB();
            var payment = new Model.Payment { Taxpayer = "Ada", Amount = 99.99f, SentOn = "2026-04-15", ReceivedOn = "2026-04-17" };
            var id = db.SavePayment(payment);
            // The Taxpayer is the same and the Amount differs, so the search compares the float
            // value exactly and leaves out 100f.
            db.SavePayment(new Model.Payment { Taxpayer = "Ada", Amount = 100f });

            Records.AssertStored(payment, db.GetPayment(id));
            Assert.Equal(id, Assert.Single(db.Search(new Filter.Payment { Amount = 99.99f })).Data.Soid);
        }

        [Fact]
        public void PreparerDB_saves_gets_and_searches()
        {
            var db = new PreparerDB();
            var preparer = new Model.Preparer { Name = "Grace Hopper", IndivudalReturns = 12, BusinessReturns = 3, IndividualRejects = 1, BusinessRejects = 2 };
            var id = db.SavePreparer(preparer);
            // "Grace Kelly" has 11 IndivudalReturns, one fewer, so searching for 12 finds only the
            // first preparer.
            db.SavePreparer(new Model.Preparer { Name = "Grace Kelly", IndivudalReturns = 11 });

            Records.AssertStored(preparer, db.GetPreparer(id));
            Assert.Equal(id, Assert.Single(db.Search(new Filter.Preparer { IndivudalReturns = 12 })).Data.Soid);
        }

        [Fact]
        public void ReportDB_saves_gets_and_searches()
        {
            var db = new ReportDB();
            var report = new Model.Report { Name = "Quarterly", RunOn = "2026-04-01" };
            var id = db.SaveReport(report);
            // Both reports share RunOn, so only Name separates them, with "quarter" found within
            // "Quarterly".
            db.SaveReport(new Model.Report { Name = "Yearly", RunOn = "2026-04-01" });

            Records.AssertStored(report, db.GetReport(id));
            Assert.Equal(id, Assert.Single(db.Search(new Filter.Report { Name = "quarter" })).Data.Soid);
        }

        [Fact]
        public void SecureMessageDB_saves_gets_and_searches()
        {
            var db = new SecureMessageDB();
            var message = new Model.SecureMessage { SentOn = "2026-04-15", From = "grace", Subject = "Your return", Body = "Please sign." };
            var id = db.SaveSecureMessage(message);
            db.SaveSecureMessage(new Model.SecureMessage { From = "grace", Subject = "Invoice" });

            Records.AssertStored(message, db.GetSecureMessage(id));
            // "RETURN" matches "Your return" regardless of case, but not "Invoice".
            Assert.Equal(id, Assert.Single(db.Search(new Filter.SecureMessage { Subject = "RETURN" })).Data.Soid);
        }

        [Fact]
        public void TaxFormDB_saves_gets_and_searches()
        {
            var db = new TaxFormDB();
            // Every member, booleans and numbers included, is set to a value other than its
            // default, so AssertStored would notice any member that is not saved or not read back.
            var form = new Model.TaxForm
            {
                State = "CA", Realm = "Federal", Sequence = 1, FormID = "1040", Name = "Individual", Description = "Income tax return", Xaml = "<Form/>",
                Default = true, Instance = "1", SuffixElement = "A", Type = "Main", AutoInitPages = "1,2", Category = "Income", Billable = true, MaxForms = 3
            };
            // The two tickets check that a list of strings survives the round trip.
            form.Tickets.Add("T-1");
            form.Tickets.Add("T-2");
            var id = db.SaveTaxForm(form);
            // The second form leaves MaxForms unset, so the search on 3 matches only the first.
            db.SaveTaxForm(new Model.TaxForm { State = "CA", FormID = "1040-X" });

            Records.AssertStored(form, db.GetTaxForm(id));
            Assert.Equal(id, Assert.Single(db.Search(new Filter.TaxForm { MaxForms = 3 })).Data.Soid);
        }
    }
}
