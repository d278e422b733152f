/*
 * A named table and its fields. FieldList is created empty on first read, so it is never returned
 * as null.
 */
using System.Collections.Generic;

namespace jalneLin.Filing.CommonLayer.Data.Model.SQL
{
    public class Table : Model
    {
        public string Name { get; set; }
        private List<Field> _FieldList;
        public List<Field> FieldList { get { return _FieldList ??= new List<Field>(); } set { _FieldList = value; } }
    }
}
