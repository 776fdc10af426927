/*
 * Holds one suggestion record per user id. A user's record is either created or replaced by Id,
 * and a record is created whenever a lookup by user finds none. The compile flag is set by
 * SetUpToCompile, and ReadyToSetupCompilableState checks how many items are marked as suggested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using MongoDB.Driver;
using MongoDB.Driver.Linq;


namespace Common.CineData
{
    public class MoviesToSuggestCollectionFactory : CollectionFactory<MoviesToSuggest>
    {

        public MoviesToSuggestCollectionFactory(MongoDatabaseBase db, string collectionName)
            : base(db, collectionName)
        {
        }

        public List<MoviesToSuggest> GetMovies(int start, int offset)
        {
            return GetCollectionQuery().Skip(start).Take(offset).ToList();
        } 

        public MoviesToSuggest GetMoviesToSuggest(string userid)
        {
            return GetCollectionQuery().SingleOrDefault(a => a.UserId == userid);
        }

        /// <summary>
        /// Upsert keyed on UserId: an existing record lends its Id to the incoming one so that
        /// Update replaces it instead of adding a second record.
        /// </summary>
        public void AddMovies(List<MoviesToSuggest> list)
        {
            list.ForEach(suggestion =>
            {
                var existing = GetCollectionQuery().SingleOrDefault(a => a.UserId == suggestion.UserId);
                if (existing == null)
                    Add(suggestion);
                else
                {
                    suggestion.Id = existing.Id;
                    Update(suggestion);
                }
            });
        }

        public void Update(MoviesToSuggest suggestion)
        {
            if(suggestion == null) return;

            // A record without an Id has never been stored, so it is added; otherwise the stored
            // document with that Id is replaced and the call blocks until the write completes.
            if (CineBot.Utilities.Utility.IsNullOrEmpty(suggestion.Id))
                Add(suggestion);
            else
            {

                var filter = Builders<MoviesToSuggest>.Filter.Eq(s => s.Id, suggestion.Id);

                var task = Db.GetCollection<MoviesToSuggest>(CollectionName).ReplaceOneAsync(filter, suggestion);
                task.Wait();
            }
        }

        /// <summary>
        /// Flags the user's record for compiling, or creates a new record that already has the flag
        /// set.
        /// </summary>
        public void SetUpToCompile(string userid)
        {
            var movie = GetCollectionQuery().SingleOrDefault(a => a.UserId == userid);
            if (movie != null)
            {
                movie.ToCompile = true;
                Update(movie);
            }
            else AddNewMovie(userid);
        }

        /// <summary>
        /// Returns true only when exactly 12 items are marked Suggested. A missing record is
        /// created here and false is returned.
        /// </summary>
        public bool ReadyToSetupCompilableState(string userid)
        {
            var movie = GetCollectionQuery().SingleOrDefault(a => a.UserId == userid);

            if (movie == null)
            {
                AddNewMovie(userid);
                return false;
            }

            return movie.Items.Count(a => a.Suggested) == 12;
        }

        /// <summary>
        /// New records take the local time as their creation date and start with the compile flag
        /// on.
        /// </summary>
        void AddNewMovie(string userid)
        {
            Add(new MoviesToSuggest
            {
                UserId = userid,
                CreationDate = DateTime.Now,
                ToCompile = true,
            });
        }
    }
}
