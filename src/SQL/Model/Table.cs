/*
 * Holds one table of a stored schema: its name and its list of Field columns. The constructor and
 * ToModel convert the table and every column in it, keeping the list order in both directions.
 */
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.SQL;

namespace jalneLin.Filing.DataLayer.MongoDB.SQL.Model
{
    [BsonIgnoreExtraElements]
    public class Table : BaseObject
    {
        public string Name { get; set; }
        private List<Field> _FieldList = null;
        public List<Field> FieldList
        {
            get => _FieldList ?? (_FieldList = new List<Field>());
            set => _FieldList = value;
        }

        public Table() : base() { }

        /// <summary>
        /// The id is taken from Soid only when one is present; otherwise Id keeps what the base
        /// constructor gave it.
        /// </summary>
        public Table(CommonLayer.Data.Model.SQL.Table table) : base(table)
        {
            if (table is null)
                return;

            if (!table.Soid.IsNullOrEmpty())
                Id = new ObjectId(table.Soid);

            Name = table.Name;

            foreach (var field in table.FieldList)
            {
                FieldList.Add(new Field(field));
            }

        }

        public CommonLayer.Data.Model.SQL.Table ToModel()
        {
            var table = new CommonLayer.Data.Model.SQL.Table { Soid = Id.ToString() };

            foreach (var update in Updates)
                table.Updates.Add(update.ToModel());
            table.CreatedAt = CreatedAt;
            table.CreatedBy = CreatedBy;
            table.CreatedID = CreatedID;
            table.CreatedOn = CreatedOn;
            foreach (var modification in Modifications)
                table.Modifications.Add(modification.ToModel());

            table.Name = Name;
           

            // Columns are converted in list order, so the model receives them in the same sequence
            // they were stored in.
            foreach (var column in FieldList)
                table.FieldList.Add(column.ToModel());

            return table;
        }

    }
}
