/*
 * Describes a user for suggestions: an id, liked movies by status or all of them, liked tags,
 * categories and actors, and a per-link check for movies already suggested.
 */
using System.Collections.Generic;

namespace Common.SharedObject
{
    public interface IUserSuggestable
    {
        string Id { get; set; }
        bool HasMovies();
        string GetLastMovieLink();
        bool AreadySuggested(string link);
        IElementsSystemLiked GetTagsLiked();
        IElementsSystemLiked GetCategoriesLiked();
        IList<IMovieLikable> GetMovies(ElementLikedMovieType type);
        IList<IMovieLikable> GetMovies();
        IEnumerable<IActorLiked> GetFavoritesActors();
    }
}
