/*
 * A database schema as a list of tables, created empty on first read.
 */
using System.Collections.Generic;

namespace jalneLin.Filing.CommonLayer.Data.Model.SQL
{
    public class Schema : Model
    {
        private List<Table> _TableList;
        public List<Table> TableList { get { return _TableList ??= new List<Table>(); } set { _TableList = value; } }
    }
}
