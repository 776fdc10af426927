/*
 * Turns a repository of movies into a user's stored suggestion list. Build adds each movie link
 * marked as not yet suggested. If any items were added, Persist calls LockCompile and writes the
 * list through MongoContext.
 */
using Common.SharedObject;
using System.Linq;

namespace Evrifen.Common
{
    public class MoviesToSuggestBuilder
    {
        private IMoviesRepository _outputMovies;
        private IUserSuggestable _user;
        private IMoviesToSuggest _movies;

        public MoviesToSuggestBuilder(IMoviesRepository outputMovies, IUserSuggestable user, IMoviesToSuggest movies)
        {
            _outputMovies = outputMovies;
            _user = user;
            // A fresh list is built each time, carrying over only the existing Id (or null when
            // there is none) and the user's Id. Old items are not copied.
            _movies = new global::Common.SharedObject.MoviesToSuggest() { Id = movies != null ? movies.Id : null, UserId = _user.Id };
        }

        public void Build()
        {
            _outputMovies.Items.ForEach(item =>
            {
                _movies.Items.Add(new MoviesToSuggestItem()
                {
                    Link = item.Link,
                    Suggested = false
                });
            });
        }

        public void Persist()
        {
            if (_movies != null && _movies.Items.Any())
            {
                _movies.LockCompile();
                global::Common.CineData.MongoContext.Instance.MoviesToSuggest.Update(_movies as global::Common.SharedObject.MoviesToSuggest);
            }
        }
    }
}
