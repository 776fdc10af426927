/*
 * Stores trailers keyed by their video title, inserting new ones and replacing existing ones, and
 * pages them newest first.
 */
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using MoreLinq;

namespace Common.CineData
{
    public class TrailerCollectionFactory : CollectionFactory<Trailer>
    {
        public TrailerCollectionFactory(MongoDB.Driver.MongoDatabaseBase db, string collectionName) : base(db, collectionName)
        {
        }

        public void AddTrailers(List<Trailer> trailers)
        {
            // Trailers with no Video are skipped. Lookup throws if two stored trailers share a
            // title.
            trailers.Where(a=>a.Video!=null).ForEach(trailer =>
            {
                var resTrailer = GetCollectionQuery().SingleOrDefault(a => a.Video.Title == trailer.Video.Title);
                if (resTrailer == null)
                    Add(trailer);
                else
                {
                    // Keeps the stored document's Id on the replacement.
                    trailer.Id = resTrailer.Id;
                    Update(trailer);
                }
            });
        }

        public void Update(Trailer trailer)
        {
            // The replace matches on video title, not on Id.
            var filter = MongoDB.Driver.Builders<Trailer>.Filter.Eq(s => s.Video.Title, trailer.Video.Title);
            Db.GetCollection<Trailer>(CollectionName).ReplaceOneAsync(filter, trailer).Wait();
        }

        public List<Trailer> GetTrailers(int start, int offset)
        {
            // Sorts newest Date first, skips start items, then returns at most offset items.
            return GetCollectionQuery().OrderByDescending(a => a.Date).Skip(start).Take(offset).ToList();
        }
    }
}
