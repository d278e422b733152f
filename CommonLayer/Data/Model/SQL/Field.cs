/*
 * One column of a table in a schema: name, ordinal position, default, nullability, data type and
 * maximum length.
 */
namespace jalneLin.Filing.CommonLayer.Data.Model.SQL
{
    public class Field : Model
    {
        public string ColumnName { get; set; }
        public int OrdinalPosition { get; set; }
        public string ColumnDefault { get; set; }
        public bool IsNullable { get; set; }
        public string DataType { get; set; }
        public int? CharacterMaximumLength { get; set; }
    }
}
