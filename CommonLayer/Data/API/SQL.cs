/*
 * Wraps a schema model as a search result carrying it in Data.
 */
using jalneLin.Filing.CommonLayer.Data.API.Base;

namespace jalneLin.Filing.CommonLayer.Data.API.SQL
{
    public class Schema : BaseAPI<Model.SQL.Schema>
    {
        public Schema(Model.SQL.Schema model) : base(model) { }
    }
}
