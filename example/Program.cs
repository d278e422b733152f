// Saves a few records with the DB classes, reads one back by id, searches with a filter and shows
// the error for a bad id. It uses the server that FILING_MONGODB names, by default
// mongodb://localhost:27017/Filing (start the stand-in first: dotnet run --project stubs/MongoServer).
using System;
using jalneLin.Filing.DataLayer.MongoDB.Taxes;
using Filter = jalneLin.Filing.CommonLayer.Data.Filter.Taxes;
using Model = jalneLin.Filing.CommonLayer.Data.Model.Taxes;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var checks = new CheckDB();
            var first = new Model.Check { Recipient = "Ada Lovelace", Amount = 120.5f, Status = "Sent", SentOn = "2026-04-15" };
            checks.SaveCheck(first);
            checks.SaveCheck(new Model.Check { Recipient = "Alan Turing", Amount = 80f, Status = "Pending", SentOn = "2026-04-16" });
            Console.WriteLine($"Saved checks {first.Soid} and one more");

            var preparers = new PreparerDB();
            var preparerId = preparers.SavePreparer(new Model.Preparer { Name = "Grace Hopper", IndivudalReturns = 12, BusinessReturns = 3 });
            Console.WriteLine($"Saved preparer {preparerId}");

            var check = checks.GetCheck(first.Soid);
            Console.WriteLine($"Check by id: {check.Recipient}, {check.Amount}, {check.Status}, sent {check.SentOn}");

            var preparer = preparers.GetPreparer(preparerId);
            Console.WriteLine($"Preparer by id: {preparer.Name}, {preparer.IndivudalReturns} individual returns");

            Console.WriteLine("Checks with status \"sent\":");
            foreach (var found in checks.Search(new Filter.Check { Status = "sent", PageSize = 10 }))
                Console.WriteLine($"  {found.Data.Soid}: {found.Data.Recipient}, {found.Data.Amount}");

            try
            {
                checks.GetCheck("not-an-id");
            }
            catch (Exception e)
            {
                Console.WriteLine($"GetCheck(\"not-an-id\") throws: {e.Message}");
            }
        }
    }
}
