/*
 * Maps a whole schema, the top-level stored document, between the shared model and its MongoDB
 * form, converting each table and, through it, each field. Conversion recurses downward in both
 * directions: Schema calls Table, which calls Field.
 */
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Core.Utility;
using jalneLin.Filing.CommonLayer.Data.Model.SQL;

namespace jalneLin.Filing.DataLayer.MongoDB.SQL.Model
{
    [BsonIgnoreExtraElements]
    public class Schema : BaseDocument
    {
        private List<Table> _TableList = null;
        /// <summary>
        /// The getter creates the list on first read, so it never returns null, even after being
        /// set to null.
        /// </summary>
        public List<Table> TableList
        {
            get => _TableList ?? (_TableList = new List<Table>());
            set => _TableList = value;
        }

        public Schema() : base() { }

        public Schema(CommonLayer.Data.Model.SQL.Schema schema) : base(schema)
        {
            if (schema is null)
                return;

            if (!schema.Soid.IsNullOrEmpty())
                Id = new ObjectId(schema.Soid);

            foreach (var table in schema.TableList)
            {
                TableList.Add(new Table(table));
            }
        }

        /// <summary>
        /// Declared with new, so this version runs only when called through a Schema reference; a
        /// call through the base type reaches the base method instead.
        /// </summary>
        public new CommonLayer.Data.Model.SQL.Schema ToModel()
        {
            var region = new CommonLayer.Data.Model.SQL.Schema { Soid = Id.ToString() };

            foreach (var update in Updates)
                region.Updates.Add(update.ToModel());
            region.CreatedAt = CreatedAt;
            region.CreatedBy = CreatedBy;
            region.CreatedID = CreatedID;
            region.CreatedOn = CreatedOn;
            foreach (var modification in Modifications)
                region.Modifications.Add(modification.ToModel());

            foreach (var table in TableList)
                region.TableList.Add(table.ToModel());

            return region;
        }
    }
}
