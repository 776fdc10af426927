/*
 * Suggestion compiler used when the user has at least one favourite actor. It sets OutPutMovies to
 * the input movies that pass HasMinSpectatorNote(3) and feature any of those actors. Otherwise
 * OutPutMovies stays null on a fresh compiler, so HasOutPutMovies reports false.
 */
using Evrifen.Common;
using System.Linq;

namespace Evrifen.Common
{
    public class MoviesByFavoritesActorToSuggestCompiler : MoviesToSuggestCompiler
    {
        public MoviesByFavoritesActorToSuggestCompiler(MoviesToSuggestArgs args) : base(args)
        {

        }

        public override MoviesToSuggestCompiler Compute()
        {
            var favoritesActors = Args.User.GetFavoritesActors();
            if (favoritesActors.Any())
                OutPutMovies = Args.InputMovies.GetFavoritesMoviesByActors(favoritesActors);
            return base.Compute();
        }
    }
}
