/*
 * Reads and writes Schema documents in their MongoDB collection through the DocumentList base and
 * hands callers the shared model types. Search pages through the collection, GetSchema loads one
 * document by its string id, and SaveSchema stamps times, converts the model and stores it under
 * its ObjectId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver.Linq;
using MongoDB.Driver;
using jalneLin.Filing.CommonLayer.Core.Extensions;
using jalneLin.Filing.CommonLayer.Data.Filter;
using jalneLin.Filing.DataLayer.MongoDB.SQL.Model;

namespace jalneLin.Filing.DataLayer.MongoDB.SQL
{
    public class SchemaDB : DocumentList<Schema>
    {   
        public SchemaDB() : base(new Schema())
        {
        }
        // Search Data
        public IEnumerable<jalneLin.Filing.CommonLayer.Data.API.SQL.Schema> Search(CommonLayer.Data.Filter.SQL.Schema filter)
        {
            // Because the method yields, no query runs until the caller enumerates the result;
            // each page is then fetched whole with ToList.
            var query = GetCollection();

           var schemaFilter = Builders<Schema>.Filter;
            // Filter definitions gathered here are joined with And; with none, the else branch
            // matches every document.
            var filterSchema = new List<FilterDefinition<Schema>>();

            if (filterSchema.Any())
            {
                var combinedSchemaFilter = schemaFilter.And(filterSchema);
                // Paging counts from zero: PageNumber 2 with PageSize 10 skips 20 documents and
                // returns at most the next 10.
                var results = query.Find(combinedSchemaFilter)
                    .Skip(filter.PageNumber * filter.PageSize)
                    .Limit(filter.PageSize)
                    .ToList();

                foreach (var document in results)
                {
                    yield return new CommonLayer.Data.API.SQL.Schema(document.ToModel());
                }
            }
            else
            {
                // Without filters, retrieve all documents by default
                var allDocuments = query.Find(_ => true)
                    .Skip(filter.PageNumber * filter.PageSize)
                    .Limit(filter.PageSize)
                    .ToList();

                foreach (var document in allDocuments)
                {
                    yield return new CommonLayer.Data.API.SQL.Schema(document.ToModel());
                }
            }
        }

        // Get Data
        public CommonLayer.Data.Model.SQL.Schema GetSchema(string soid)
        {
            // A string that isn't a valid ObjectId raises "Invalid Soid"; a valid id with no
            // stored document raises a not-found exception naming the id.
            if (ObjectId.TryParse(soid, out var id))
            {
                var DB = new SchemaDB();
                var document = DB.GetDocument(id);

                if (document == null)
                    throw new Exception($"Schema not found for ID {soid}");

         
                return document.ToModel();
            }
            throw new Exception("Invalid Soid");
        }

        // Save Data
        public string SaveSchema(CommonLayer.Data.Model.SQL.Schema value)
        {
            // Override if not set
            if (value.CreatedOn == DateTime.MinValue)
                value.CreatedOn = DateTime.UtcNow;
            // LastSavedOn is refreshed on every save, while CreatedOn is only filled when it still
            // holds DateTime.MinValue, its default.
            value.LastSavedOn = DateTime.UtcNow;
            var model = new Schema(value);
            var DB = new SchemaDB();
            
            // Writing the id back into value lets the caller's model carry the same Soid the
            // document was saved under.
            value.Soid = model.Id.ToString();
            DB.Save(model, value.Soid);

            return model.Id.ToString();
        }
    }
}
