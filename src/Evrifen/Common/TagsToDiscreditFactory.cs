/*
 * Builds the tags to count against suggestions. These are the tags of the user's last movie,
 * joined with tags from movies marked not interested whose grouped count is above 5 and that are
 * not among the tags liked at degrees 5, 4 and 3.
 */
using Common.SharedObject;
using CineBot.Utilities;
using System.Collections.Generic;
using System.Linq;
namespace Evrifen.Common
{
    public class TagsToDiscreditFactory
    {
        private MoviesToSuggestArgs _args;
        
        public IEnumerable<string> Tags { get; private set; }

        private TagsToDiscreditFactory()
        {
            Tags = new List<string>();
        }

        public TagsToDiscreditFactory(MoviesToSuggestArgs args):this()
        {
            _args = args;
        }

        public void Build()
        {
            // Tags stays an empty list when the user has no movies or the last movie is not among
            // the input movies.
            if(!_args.User.HasMovies() || !_args.InputMovies.HasMovie(_args.User.GetLastMovieLink()))
                return;

            IMovieSuggestable movieReferential = _args.InputMovies.GetMovie(_args.User.GetLastMovieLink());
            var notInterestingUserMovies =_args.User.GetMovies(ElementLikedMovieType.NotInterested);
            IMoviesRepository notInterestingMovies =  _args.InputMovies.GetMovies(a => notInterestingUserMovies.Any(b => b.GetLink() == a));
            Dictionary<string, int> tagsGroupedByMovie = notInterestingMovies.GetTagsGroupedByMovies();
            List<string> interestingTagsByMovies = _args.User.GetTagsLiked().GetElements("5,4,3".ConvertToList<int>(','));
            Dictionary<string,int> tagsByNotInterestingMovies = tagsGroupedByMovie.Where(a => interestingTagsByMovies.All(b => b != a.Key))
                                                                                  .ToDictionary(x => x.Key, x => x.Value);

            var tagOlderToDiscredit = tagsByNotInterestingMovies.Where(a => a.Value > 5)
                                                                .Select(a => a.Key);
                                                                
            // Union removes duplicate tags. The sequence is deferred and evaluated whenever Tags
            // is enumerated.
            Tags = movieReferential.GetTags().Union(tagOlderToDiscredit);
        }
    }
}
