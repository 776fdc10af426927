/*
 * Reads and updates Series documents. Series can be found by link, by case-insensitive name, or
 * through one of their season links, and a series can also be counted or replaced whole by Id. The
 * credit getters (actors, producers, directors, creators, writers) first find the series by name
 * through GetSeriesByName, then return its list, or null when no series matches.
 */
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using Common.SharedObject.Category;
using Common.SharedObject.User;

namespace Common.CineData.CollectionFactory
{
    public class SeriesCollectionFactory : CollectionFactory<Series>
    {
        public SeriesCollectionFactory(MongoDB.Driver.MongoDatabaseBase db, string collectionName) : base(db, collectionName)
        {
        }

        public Series GetSeriesByUrl(string link)
        {
            // Returns null when no series has this link, and throws when more than one does.
            return GetCollectionQuery().SingleOrDefault(a => a.Link == link);
        }

        public Series GetSeriesByName(string name)
        {
            // Compares both sides lowercased, so "Lost" matches a stored "LOST". Series with a
            // null or empty Name are skipped, and the first match wins when several share a name.
            return GetCollectionQuery().FirstOrDefault(a => string.IsNullOrEmpty(a.Name)==false && a.Name.ToLower()== name.ToLower());
        }

        public Season GetSeasonByUrl(string linkSeason)
        {
            // First finds the single series that owns a season with this link, then picks that
            // season out of it. The result is null when no series has the link. It throws when two
            // series, or two seasons of one series, share the link.
            var film = GetCollectionQuery().SingleOrDefault(a => a.Seasons.Any(b => b.Link == linkSeason));
            return film?.Seasons.SingleOrDefault(a => a.Link == linkSeason);
        }

        public int GetSeriesCount()
        {
            return GetCollectionQuery().Count();
        }

        public void Update(Series series)
        {

            var filter = MongoDB.Driver.Builders<Series>.Filter.Eq(s => s.Id, series.Id);
            // Replaces the whole stored document matched by Id and blocks until the driver
            // finishes.
            Db.GetCollection<Series>(CollectionName).ReplaceOneAsync(filter, series).Wait();
        }

        public List<Actor> GetActors(string seriesName)
        {
            var series = GetSeriesByName(seriesName);
            return series?.Actors;
        }

        public List<Producer> GetProducers(string seriesName)
        {
            var series = GetSeriesByName(seriesName);
            return series?.Producers;
        }

        public List<Director> GetDirectors(string seriesName)
        {
            var series = GetSeriesByName(seriesName);
            return series?.Directors;
        }

        public List<Creator> GetCreators(string seriesName)
        {
            var series = GetSeriesByName(seriesName);
            if (series != null)
                return series.Creators;
            return null;
        }

        public List<Writer> GetWriters(string entity)
        {
            var series = GetSeriesByName(entity);
            return series?.Writers;
        }

        public IEnumerable<Series> GetSeriesWithMultiWordsName()
        {
            // Keeps names that contain a space. "Game of Thrones" splits into three parts and is
            // kept, while "Lost" gives one part and is dropped.
            return GetItems().Where(a=>a.Name.Split(' ').Count()>1);
        }

        public Episode GetTestClass()
        {
            // Builds a fixed Episode in memory without touching the database.
            return new Episode(){Link="test1", Name="test2"};
        }
    }
}
