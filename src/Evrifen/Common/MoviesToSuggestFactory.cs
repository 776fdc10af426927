using Common.SharedObject;
using MoreLinq;
using System.Linq;

namespace Evrifen.Common
{
    public class MoviesToSuggestFactory
    {
        private IMoviesToSuggest _moviesToSuggest;
        private MoviesToSuggestArgs _args;
        
        public IMoviesRepository OutPutMovies { get; private set; }

        public MoviesToSuggestFactory(MoviesToSuggestArgs args)
        {
            _args = args;
            _moviesToSuggest = global::Common.CineData.MongoContext.Instance.MoviesToSuggest.GetMoviesToSuggest(_args.User.Id);
        }
        /// <summary>
        /// Both compilers run first, and their output takes priority over the input movies. The
        /// stored list is rebuilt only when none is stored or ToCompute() says so; otherwise stored
        /// links are matched back against the input movies as they were before the compilers ran.
        /// </summary>
        public void Build()
        {
            var givenMovies = new MoviesRepository(_args.InputMovies.Items);
            MoviesToSuggestCompiler compiler = MoviesToSuggestCompilerFabric.Instance.Get(MoviesToSuggestCompilerType.ByTags, _args)
                                   .Compute()
                                   .Inject(MoviesToSuggestCompilerFabric.Instance.Get(MoviesToSuggestCompilerType.ByFavoritesActors, _args)
                                                                                 .Compute());
            
            if (compiler.HasOutPutMovies())
                OutPutMovies = compiler.OutPutMovies;

            if (_moviesToSuggest == null || _moviesToSuggest.ToCompute())
            {
                if (OutPutMovies == null)
                    OutPutMovies = _args.InputMovies;
                if (OutPutMovies != null)
                    BuildMoviesToSuggest();
            }
            else
            {
                ResetFromDatabase(givenMovies);
            }

            // This runs on every path, including lists read from the database, so a film seen
            // after the list was stored is still dropped.
            RemoveMoviesAreadySeen();
        }

        private void BuildMoviesToSuggest()
        {
            MoviesToSuggestBuilder builder = new MoviesToSuggestBuilder(OutPutMovies, _args.User, _moviesToSuggest);
            builder.Build();
            builder.Persist();
        }

        private void RemoveMoviesAreadySeen()
        {
            if (OutPutMovies == null)
                return;

            OutPutMovies.Items.RemoveAll(a => _args.User.GetMovies().Any(b => a.Link == b.GetLink()));
        }

        private void ResetFromDatabase(IMoviesRepository movies)
        {
            // The stored links are matched against the given movies, in the stored order; the
            // compiled order is dropped. Stored links missing from them are skipped.
            OutPutMovies = new MoviesRepository();
            _moviesToSuggest.Items.ForEach(item =>
            {
                IMovieSuggestable movie = movies.Items
                                               .FirstOrDefault(a => a.Link == item.Link);
                if (movie != null)
                {
                    OutPutMovies.Items.Add(movie);
                }
            });
        }
    }

}
