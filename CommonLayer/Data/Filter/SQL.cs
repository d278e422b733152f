/*
 * Schema filter with only the paging it inherits from BaseFilter.
 */
namespace jalneLin.Filing.CommonLayer.Data.Filter.SQL
{
    public class Schema : BaseFilter
    {
    }
}
