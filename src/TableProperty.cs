/*
 * Plain holder for a named table property: an ObjectId, caption texts and a URL template, with no
 * behavior.
 */
using MongoDB.Bson;

namespace jalneLin.Filing.DataLayer.MongoDB
{
    public class TableProperty
    {
        public ObjectId Id { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Captions { get; set; }
        public string UrlTemplate { get; set; }

    }
}
