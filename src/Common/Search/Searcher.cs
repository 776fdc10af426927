/*
 * Collects cinemas and then persons whose names match a lowercased query into one list of shared
 * Data items.
 */
using Common.CineData;
using Common.SharedObject;
using Common.SharedObject.User;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Search
{
    public class Searcher
    {
        private string _query;

        public Searcher(string query): this()
        {
            // query must not be null, since ToLower is called on it.
            _query = query.ToLower();
        }

        private List<Data> _results;
        private Searcher()
        {
            _results = new List<Data>();
        }

        /// <summary>
        /// Results accumulate across calls, because the list is never cleared, so a second Search
        /// adds the same matches again.
        /// </summary>
        public void Search()
        {
            List<Cinema> cinemas = MongoContext.Instance.CinemaFactory.GetCinemasByName(_query);
            if (cinemas.Any())
                _results.AddRange(cinemas);

            List<PersonBase> persons =MongoContext.Instance.PersonFactory.GetPersonsbyName(_query);
            if (persons.Any())
                _results.AddRange(persons);
        }

        public List<Data> GetResults()
        {
            return _results;
        }
    }
}
