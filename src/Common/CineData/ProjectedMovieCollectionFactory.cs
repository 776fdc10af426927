/*
 * Stores projected movies grouped by type. Reads filter on type and page only when both start and
 * offset are given. AddMovies replaces the whole set for one type by removing its stored items
 * first and then adding the new list.
 */
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using MoreLinq;


namespace Common.CineData
{
    public class ProjectedMovieCollectionFactory : CollectionFactory<ProjectedMovie>
    {
        public ProjectedMovieCollectionFactory(MongoDatabaseBase db, string collectionName)
            : base(db, collectionName)
        {
        }

        public List<ProjectedMovie> GetMovies(MovieProjectedType type, int start = -1, int offset = -1)
        {
            var list = GetCollectionQuery().Where(a => a.Type == type);

            // If either value is -1, all movies of the type are returned; otherwise start 10 and
            // offset 5 return the 11th to 15th.
            if(start == -1 || offset == -1)
                return list.ToList();

            return list.Skip(start).Take(offset).ToList();
        } 

        public List<string> GetLinkMovies(MovieProjectedType type, int start = -1, int offset = -1)
        {
            // An empty collection returns an empty list at once, before any filtering by type.
            if (!GetCollectionQuery().Any())
                return new List<string>();

            return GetMovies(type, start, offset).Select(a => a.Link).ToList();
        }

        public void AddMovies(MovieProjectedType type, List<ProjectedMovie> list)
        {
            // All items of this type are removed before the new ones are added, so the list
            // becomes the whole set for that type; other types are left alone.
            GetItems().Where(a => a.Type == type).ForEach(item =>
            {
                Remove(item);
            });

            list.ForEach(Add);
        }
    }
}
