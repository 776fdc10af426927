/*
 * Bundles the candidate movie repository and the user for a suggestion compiler; both are set once
 * by the constructor and read-only outside it.
 */
using Common.SharedObject;
using Evrifen.Common;

namespace Evrifen.Common
{
    public class MoviesToSuggestArgs
    {
        public MoviesToSuggestArgs(IMoviesRepository movies, IUserSuggestable user)
        {
            InputMovies = movies;
            User = user;
        }

        public IMoviesRepository InputMovies { get; private set; }
        public IUserSuggestable User { get; private set; }
    }
}
