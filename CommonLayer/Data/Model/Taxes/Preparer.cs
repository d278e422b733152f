/*
 * A tax preparer with counts of individual and business returns and of rejects.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class Preparer : Model
    {
        public string Name { get; set; }
        public int IndivudalReturns { get; set; }
        public int BusinessReturns { get; set; }
        public int IndividualRejects { get; set; }
        public int BusinessRejects { get; set; }
    }
}
