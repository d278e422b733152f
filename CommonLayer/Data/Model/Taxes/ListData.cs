/*
 * One entry of a named list, ordered by Sequence, with its value, label and comment.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.Taxes
{
    public class ListData : Model
    {
        public string ListName { get; set; }
        public int Sequence { get; set; }
        public string Value { get; set; }
        public string Label { get; set; }
        public string Comment { get; set; }
    }
}
