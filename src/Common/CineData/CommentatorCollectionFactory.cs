/*
 * Stores commentators in a MongoDB collection, with an Update that replaces by Id and a list Add
 * that upserts each commentator by link.
 */
namespace Common.CineData
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using SharedObject.User;
    using MongoDB.Driver;
    using MoreLinq;

    public class CommentatorCollectionFactory : CollectionFactory<Commentator>
    {
        public CommentatorCollectionFactory(MongoDatabaseBase db, string collectionName) : base(db, collectionName)
        {
        }

        public void Update(Commentator commentator)
        {
            var filter = Builders<Commentator>.Filter.Eq(s => s.Id, commentator.Id);
            Task<ReplaceOneResult> serveTask =
                Db.GetCollection<Commentator>(CollectionName).ReplaceOneAsync(filter, commentator);
            serveTask.Wait();
        }

        public Commentator GetCommentatorByLink(string link)
        {
            // SingleOrDefault throws if two stored commentators share the link.
            return GetCollectionQuery().SingleOrDefault(a => a.Link == link);
        }

        public void Add(List<Commentator> commentators)
        {
            // Each commentator whose link is already stored takes over the stored Id and replaces
            // that document. The rest are inserted one at a time through the base Add.
            commentators.AsParallel().ForEach(commentator =>
            {
                var cm = GetCommentatorByLink(commentator.Link);
                if (cm != null)
                {
                    commentator.Id = cm.Id;
                    Update(commentator);
                }
                else
                    Add(commentator);
            });
        }
    }
}
