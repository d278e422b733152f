/*
 * Converts a SQL column description between the shared model type and the MongoDB-stored Field
 * that sits inside a Table's FieldList. The constructor copies the model in and ToModel copies it
 * back out, so both must list the same properties or a value is lost on a round trip through the
 * database.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Model.SQL;

namespace jalneLin.Filing.DataLayer.MongoDB.SQL.Model
{
    [BsonIgnoreExtraElements]
    public class Field : BaseObject
    {
        public string? ColumnName { get; set; }
        public int OrdinalPosition { get; set; }
        public string? ColumnDefault { get; set; }
        public bool IsNullable { get; set; }
        public string? DataType { get; set; }
        public int? CharacterMaximumLength { get; set; }

        public Field() : base() { }

        /// <summary>
        /// A null model yields a Field with only what the base constructor set. A non-empty Soid
        /// must parse as an ObjectId, or the ObjectId constructor throws.
        /// </summary>
        public Field(CommonLayer.Data.Model.SQL.Field field) : base(field)
        {
            if (field is null)
                return;

            if (!field.Soid.IsNullOrEmpty())
                Id = new ObjectId(field.Soid);

            ColumnName = field.ColumnName;
            OrdinalPosition = field.OrdinalPosition;
            ColumnDefault = field.ColumnDefault;
            IsNullable = field.IsNullable;
            DataType = field.DataType;
            CharacterMaximumLength = field.CharacterMaximumLength;
        }

        public CommonLayer.Data.Model.SQL.Field ToModel()
        {
            // Soid is rebuilt from Id, so a Field read back from the store carries the identifier
            // it was saved under.
            var field = new CommonLayer.Data.Model.SQL.Field { Soid = Id.ToString() };

            foreach (var update in Updates)
                field.Updates.Add(update.ToModel());
            field.CreatedAt = CreatedAt;
            field.CreatedBy = CreatedBy;
            field.CreatedID = CreatedID;
            field.CreatedOn = CreatedOn;
            foreach (var modification in Modifications)
                field.Modifications.Add(modification.ToModel());

            field.ColumnName = ColumnName;
            field.OrdinalPosition = OrdinalPosition;
            field.ColumnDefault = ColumnDefault;
            field.IsNullable = IsNullable;
            field.DataType = DataType;
            field.CharacterMaximumLength = CharacterMaximumLength;
            return field;
        }
    }
}
