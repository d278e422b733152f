namespace jalneLin.Filing.CommonLayer.Data.Filter
{
    /// <summary>
    /// Paging shared by every search filter: PageNumber counts from zero, and a PageSize of 0
    /// sets no limit.
    /// </summary>
    public class BaseFilter
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
