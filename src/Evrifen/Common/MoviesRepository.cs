/*
 * In-memory movie list whose lookups all compare each movie's Link. The filtering methods leave
 * Items alone and return a new repository holding the matching movies in their original order.
 * GetTagsGroupedByMovies counts tag occurrences across all movies, and ReplaceMovie overwrites one
 * slot of the existing list.
 */
using Common.SharedObject;
using Evrifen.Common;
using MoreLinq;
using System.Collections.Generic;
using System.Linq;

namespace Evrifen.Common
{

    public class MoviesRepository : IMoviesRepository
    {
        public List<IMovieSuggestable> Items { get; set; }
        public MoviesRepository() { Items = new List<IMovieSuggestable>(); }

        public MoviesRepository(IEnumerable<IMovieSuggestable> movies)
        {
            // Copies the sequence into a new list, so later changes to the source collection don't
            // show here; the movie objects themselves are shared, not copied.
            Items = new List<IMovieSuggestable>(movies);
        }

        public bool HasMovie(string link)
        {
            return Items.Any(a => a.Link == link);
        }

        public IMovieSuggestable GetMovie(string url)
        {
            // Returns null when no movie has this link and throws InvalidOperationException when
            // more than one does, unlike HasMovie, which only tests for any.
            return Items.SingleOrDefault(a => a.Link == url);
        }

        public IMoviesRepository GetMovies(System.Func<string, bool> predicat)
        {
            // The predicate sees only the link, not the movie; the result is a fresh list, so
            // callers may add or remove items without touching this one.
            return new MoviesRepository(Items.Where(a => predicat.Invoke(a.Link)));
        }

        public IMoviesRepository GetMoviesWithThisCategories(System.Func<List<string>, bool> predicat)
        {
            return new MoviesRepository(Items.Where(a => predicat.Invoke(a.GetCategories())));
        }

        public IMoviesRepository GetMoviesWithThisTags(System.Func<List<string>, bool> predicat)
        {
            return new MoviesRepository(Items.Where(a => predicat.Invoke(a.GetTags())));
        }

        public Dictionary<string, int> GetTagsGroupedByMovies()
        {
            var dic = new Dictionary<string, int>();
            // Each tag is counted once per occurrence, so movies tagged [a,b] and [a] give a=2,
            // b=1; an empty repository gives an empty dictionary.
            Items.ForEach(movie =>
            {
                movie.GetTags().ForEach(tag =>
                {
                    if (!dic.ContainsKey(tag))
                        dic.Add(tag, 1);
                    else dic[tag]++;
                });
            });
            return dic;
        }

        public IMoviesRepository GetFavoritesMoviesByActors(IEnumerable<IActorLiked> actors)
        {
            // A movie qualifies when HasMinSpectatorNote(3) holds and at least one given actor's
            // link passes HasActor; an empty actor list matches nothing.
            return new MoviesRepository(Items.Where(movie => movie.HasMinSpectatorNote(3)
            && actors.Any(actor => movie.HasActor(actor.Actor.Link))).ToList());
        }

        public void ReplaceMovie(int index, IMovieSuggestable movieSuggestable)
        {
            // Overwrites in place; an index outside 0..Count-1 throws ArgumentOutOfRangeException.
            this.Items[index] = movieSuggestable;
        }
    }
}
