/*
 * Generic base for one named MongoDB collection. Each method fetches the collection from Db by
 * CollectionName and blocks on the driver's async call with Wait. GetItem casts each item through
 * object to Data for its Id, so the stored type must be a Data.
 */
namespace Common.CineData
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using SharedObject;
    using MongoDB.Bson;
    using MongoDB.Driver;
    using MongoDB.Driver.Linq;

    public abstract class CollectionFactory<T> where T : new()
    {
        protected MongoDatabaseBase Db;
        protected string CollectionName;

        protected CollectionFactory(MongoDatabaseBase db, string collectionName)
        {
            Db = db;
            CollectionName = collectionName;
        }

        public List<T> GetItems()
        {
            // An empty BsonDocument filter matches every document, so the whole collection is
            // loaded.
            var d = Db.GetCollection<T>(CollectionName).Find(new BsonDocument()).ToListAsync();
            d.Wait();
            return d.Result;
        }

        public virtual void Add(T model)
        {
            Task serveTask =
                Db.GetCollection<T>(CollectionName).InsertOneAsync(model);
            serveTask.Wait();
        }

        public void Add(ICollection<T> models)
        {
            Task serveTask =
                Db.GetCollection<T>(CollectionName).InsertManyAsync(models);
            serveTask.Wait();
        }

        /// <summary>
        /// One blocking replace per model, each a separate round trip.
        /// </summary>
        public void Update(ICollection<T> models)
        {
            // Each model replaces the stored document with its Id.
            foreach (var model in models)
                Db.GetCollection<T>(CollectionName).ReplaceOneAsync(Builders<T>.Filter.Eq(x => ((Data) (object) x).Id, ((Data) (object) model).Id), model).Wait();
        }
        public void Remove(T data)
        {
            Task serveTask =
                Db.GetCollection<T>(CollectionName).DeleteOneAsync(Builders<T>.Filter.Eq(s => ((Data)(object)s).Id, ((Data) (object) data).Id));
            serveTask.Wait();
        }
        
        public T GetItem(string id)
        {
            // Loads every document and searches in memory; SingleOrDefault throws if two share the
            // Id.
            return GetItems().SingleOrDefault(a => ((Data) (object) a).Id == id);
        }

        public IMongoCollection<T> GetCollection()
        {
            return Db.GetCollection<T>(CollectionName);
        }
        /// <summary>
        /// Queries built on this run in the database when enumerated.
        /// </summary>
        public IMongoQueryable<T> GetCollectionQuery()
        {
            return GetCollection().AsQueryable();
        }
    }
}
