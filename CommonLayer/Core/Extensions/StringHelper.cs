namespace jalneLin.Filing.CommonLayer.Core.Extensions
{
    /// <summary>
    /// String helpers, callable as extensions or statically.
    /// </summary>
    public static class StringHelper
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
