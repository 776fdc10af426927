/*
 * Stores news items, using Link as the identity. AddNews inserts new links and replaces existing
 * ones through Update, which also matches on Link. GetNews returns items newest first, either all
 * of them or one page.
 */
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using MongoDB.Driver;


namespace Common.CineData
{
    public class NewsCollectionFactory : CollectionFactory<News>
    {
        public NewsCollectionFactory(MongoDatabaseBase db, string collectionName)
            : base(db, collectionName)
        {
        }

        public void AddNews(List<News> list)
        {
            list.ForEach(news =>
            {
                // Link is the key, so SingleOrDefault throws if two stored items share a link.
                var existing = GetCollectionQuery().SingleOrDefault(a => a.Link == news.Link);
                if (existing == null)
                    Add(news);
                else
                {
                    news.Id = existing.Id;
                    Update(news);
                }
            });
        }

        public void Update(News news)
        {
            // Matching is on Link, not Id, so the stored item with the same link is replaced
            // whole.
            var filter = Builders<News>.Filter.Eq(s => s.Link, news.Link);

            var task = Db.GetCollection<News>(CollectionName).ReplaceOneAsync(filter, news);
            task.Wait();
        }

        public List<News> GetNews(int start, int offset)
        {
            var list = GetCollectionQuery().OrderByDescending(a => a.Date);

            // An offset of -1 returns every item and ignores start; otherwise start 20 and offset
            // 10 give the 21st to 30th newest items.
            if (offset == -1)
                return list.ToList();

            return list.Skip(start).Take(offset).ToList();
        }
    }
}
