/*
 * Wraps each tax model as a search result of its own type. Each holds the model it was built from
 * in Data and adds nothing else. The example program reads found.Data from the Check results that
 * CheckDB.Search returns.
 */
using jalneLin.Filing.CommonLayer.Data.API.Base;

namespace jalneLin.Filing.CommonLayer.Data.API.Taxes
{
    /// <summary>
    /// The constructor keeps the given reference, not a copy, so later changes to that model show
    /// through Data, and a null model gives a null Data.
    /// </summary>
    public class Check : BaseAPI<Model.Taxes.Check>
    {
        public Check(Model.Taxes.Check model) : base(model) { }
    }

    public class Individual : BaseAPI<Model.Taxes.Individual>
    {
        public Individual(Model.Taxes.Individual model) : base(model) { }
    }

    public class ListData : BaseAPI<Model.Taxes.ListData>
    {
        public ListData(Model.Taxes.ListData model) : base(model) { }
    }

    public class Payment : BaseAPI<Model.Taxes.Payment>
    {
        public Payment(Model.Taxes.Payment model) : base(model) { }
    }

    public class Preparer : BaseAPI<Model.Taxes.Preparer>
    {
        public Preparer(Model.Taxes.Preparer model) : base(model) { }
    }

    public class Report : BaseAPI<Model.Taxes.Report>
    {
        public Report(Model.Taxes.Report model) : base(model) { }
    }

    public class SecureMessage : BaseAPI<Model.Taxes.SecureMessage>
    {
        public SecureMessage(Model.Taxes.SecureMessage model) : base(model) { }
    }

    public class TaxForm : BaseAPI<Model.Taxes.TaxForm>
    {
        public TaxForm(Model.Taxes.TaxForm model) : base(model) { }
    }
}
