/*
 * Stores questions keyed by their Element text. AddItem inserts a new question or, when the
 * Element already exists, replaces it while keeping the stored Id and Query. Reads and paging pull
 * the collection through AsEnumerable and sort, filter and page in memory. UpdateQuery and
 * UpdatePositionQueries re-read each item by Id, change one field, then replace the whole document
 * through Update.
 */
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using MongoDB.Driver;
using MoreLinq;

namespace Common.CineData
{
    public class QuestionsCollectionFactory : CollectionFactory<QuestionOnTagMovies>
    {

        public QuestionsCollectionFactory(MongoDatabaseBase db, string collectionName) : base(db, collectionName)
        {
        }

        private QuestionOnTagMovies GetItemById(string id)
        {
            // AsEnumerable makes the match run in memory over every document. SingleOrDefault
            // throws if two documents share the Id.
            return GetCollectionQuery().AsEnumerable().SingleOrDefault(a => a.Id == id);
        }
        private QuestionOnTagMovies GetItemByName(string name)
        {
            return GetCollectionQuery().AsEnumerable().SingleOrDefault(a => a.Element == name);
        }

        public QuestionOnTagMovies AddItem(QuestionOnTagMovies question)
        {
            // An existing question with the same Element decides between replace and insert.
            var resQuestion = GetItemByName(question.Element);
            if (resQuestion != null)
            {
                // The incoming question takes over the stored Id and Query, so any Query the
                // caller set is discarded before the replace.
                question.Id = resQuestion.Id;
                question.Query = resQuestion.Query;
                Update(question);
            }
            else
            {
                Add(question);
            }
            // Reads the stored document back by the Id that the question now carries.
            return GetItemById(question.Id);
        }

        public void Update(QuestionOnTagMovies question)
        {

            var filter = Builders<QuestionOnTagMovies>.Filter.Eq(s => s.Id, question.Id);
            // Replaces the whole document matched by Id and blocks until done.
            Db.GetCollection<QuestionOnTagMovies>(CollectionName).ReplaceOneAsync(filter, question).Wait();
        }

        public void Delete(string id)
        {
            Db.GetCollection<QuestionOnTagMovies>(CollectionName).DeleteOneAsync(Builders<QuestionOnTagMovies>.Filter.Eq(s => s.Id, id)).Wait();
        }

        public List<QuestionOnTagMovies> GetItems(int start, int offset)
        {
            // Sorts by Position ascending. start is how many items to skip and offset is the page
            // size, so start 20 and offset 10 give the 21st to 30th positions.
            return GetCollectionQuery().AsEnumerable().OrderBy(a => a.Position).Skip(start).Take(offset).ToList();
        }

        public List<QuestionOnTagMovies> GetItemsWithoutQuery(int start, int offset)
        {
            // Orders by Popularity, then by sample count, both descending. Only questions with a
            // null or empty Query are kept, and paging is applied after that filter.
            return GetCollectionQuery().AsEnumerable().OrderByDescending(a => a.Popularity).ThenByDescending(a => a.Samples.Count).Where(a => string.IsNullOrEmpty(a.Query)).Skip(start).Take(offset).ToList();
        }

        public List<QuestionOnTagMovies> GetItemsWithoutSamples(int start, int offset)
        {
            // Empties Samples on the returned objects only. Nothing is written back.
            return GetItems(start, offset).Select(a =>
            {
                a.Samples = new List<Cinema>();
                return a;
            }).ToList();
        }

        public void UpdateQuery(string id, string query)
        {
            // Unknown ids are ignored.
            var res = GetItemById(id);
            if (res != null)
            {
                res.Query = query;
                Update(res);
            }
        }

        public void UpdatePositionQueries(List<QuestionOnTagMovies> queries)
        {
            // Only Position is taken from each incoming item. Every other field comes from the
            // stored copy, which is then replaced, and ids that are not found are skipped.
            queries.AsParallel().ForEach(query =>
            {
                var res = GetItemById(query.Id);
                if (res != null)
                {
                    res.Position = query.Position;
                    Update(res);
                }
            });
        }

    }
}
