/*
 * Declares a movie store for suggestions. Its filters return another IMoviesRepository, so calls
 * chain, e.g. narrowing by categories and then by tags. It also returns a tag-to-number map and
 * replaces a movie at an index.
 */
using Common.SharedObject;
using System.Collections.Generic;
using Common.SharedObject.User;

namespace Evrifen.Common
{
    public interface IMoviesRepository
    {
        bool HasMovie(string link);
        IMoviesRepository GetMoviesWithThisCategories(System.Func<List<string>, bool> predicat);
        IMoviesRepository GetMoviesWithThisTags(System.Func<List<string>, bool> predicat);
        IMovieSuggestable GetMovie(string url);
        IMoviesRepository GetMovies(System.Func<string, bool> predicat);
        List<IMovieSuggestable> Items { get; set; }
        Dictionary<string, int> GetTagsGroupedByMovies();
        IMoviesRepository GetFavoritesMoviesByActors(IEnumerable<IActorLiked> actors);
        void ReplaceMovie(int index, IMovieSuggestable movieSuggestable);
    }

    /// <summary>
    /// Lists two compiler kinds, ByTags and ByFavoritesActors, with implicit values 0 and 1.
    /// </summary>
    public enum MoviesToSuggestCompilerType
    {
        ByTags,
        ByFavoritesActors
    }
}
