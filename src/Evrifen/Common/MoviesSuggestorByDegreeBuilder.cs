/*
 * Picks movies for one liking degree of a user. The constructor drops movies the user was already
 * suggested. Compute then gathers movies sharing any category liked at that degree and appends
 * those sharing any liked tag outside the discredit list, capping the total when tags were liked.
 * The caller reads OutPutMovies after Compute.
 */
using Common.SharedObject;
using Evrifen.Common;
using System.Linq;

namespace Evrifen.Common
{
    public class MoviesSuggestorByDegreeBuilder
    {

        private IMoviesRepository _inputMovies;
        private IMoviesRepository _outPutMovies;
        private IUserSuggestable _user;
        private int _degree;
        private System.Collections.Generic.IEnumerable<string> _tagsToDiscredit;
        private int _moviesCount;

        public IMoviesRepository OutPutMovies => _outPutMovies;


        public MoviesSuggestorByDegreeBuilder(IMoviesRepository movies, IUserSuggestable user, System.Collections.Generic.IEnumerable<string> tagsToDiscredit, int degree, int moviesCount)
        {
            _user = user;
            // _user must be assigned before this line, because the filter lambda reads the field
            // while GetMovies builds its list.
            _inputMovies = movies.GetMovies(a => !_user.AreadySuggested(a));
            _tagsToDiscredit = tagsToDiscredit;
            _degree = degree;
            _moviesCount = moviesCount;
        }

        public void Compute()
        {
            var categoriesLoved = _user
                    .GetCategoriesLiked()
                    .GetElements(_degree);
            if (categoriesLoved.Any())
                _outPutMovies = _inputMovies
                    .GetMoviesWithThisCategories((categories) => categoriesLoved.Any(b => categories.Any(c => c == b)));

            // The discredit list is passed to GetElements alongside the degree; categories get no
            // such list.
            var tagsLoved = _user.GetTagsLiked().GetElements(_degree, _tagsToDiscredit.ToList());

            if (tagsLoved.Any())
            {
                if (_outPutMovies != null)
                    _outPutMovies.Items.AddRange(_inputMovies
                    .GetMoviesWithThisTags((tags) => tagsLoved.Any(b => tags.Any(c => c == b))).Items);
                else
                    _outPutMovies = _inputMovies
                    .GetMoviesWithThisTags((tags) => tagsLoved.Any(b => tags.Any(c => c == b)));

                // The cap applies only when some tag was liked, and category matches stay first.
                // For example, 4 category and 6 tag matches with _moviesCount 5 keep the 4 and one
                // tag match; with categories alone, every category match is kept.
                _outPutMovies = new MoviesRepository(_outPutMovies.Items.Take(_moviesCount));
            }

            if (!categoriesLoved.Any() && !tagsLoved.Any())
                _outPutMovies = _inputMovies;
        }


    }
}
