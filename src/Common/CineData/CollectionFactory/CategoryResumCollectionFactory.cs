/*
 * Counts the documents of the category summary collection.
 */
using System.Linq;
using Common.SharedObject.Category;
using MongoDB.Driver;

namespace Common.CineData.CollectionFactory
{
    public class CategoryResumCollectionFactory : CollectionFactory<CategoryResum>
    {
        public CategoryResumCollectionFactory(MongoDatabaseBase db, string collectionName) : base(db, collectionName)
        {
        }

        public long GetCategoriesCount()
        {
            // Materializes every result of the query into a list, then returns its length widened
            // to long.
            return GetCollectionQuery().ToList().Count;
        }
    }
}
