/*
 * A named report with the time it ran, as a string.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class Report : Model
    {
        public string Name { get; set; }
        public string RunOn { get; set; }
    }
}
