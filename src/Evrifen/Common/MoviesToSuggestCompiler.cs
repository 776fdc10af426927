/*
 * Base for suggestion compilers. Subclasses set OutPutMovies in Compute from Args, return
 * base.Compute(), and may override Inject to merge another compiler's output. Both virtual methods
 * return the compiler itself so calls chain, e.g. Compute().Inject(other). HasOutPutMovies is
 * false while OutPutMovies is null or empty.
 */
using Common.SharedObject;
using Evrifen.Common;
using System.Linq;

namespace Evrifen.Common
{
    public abstract class MoviesToSuggestCompiler
    {
        public MoviesToSuggestArgs Args;
        public IMoviesRepository OutPutMovies { get; protected set; }

        public MoviesToSuggestCompiler(MoviesToSuggestArgs args)
        {
            Args = args;
        }

        public virtual MoviesToSuggestCompiler Compute()
        {
            return this;
        }

        public virtual MoviesToSuggestCompiler Inject(MoviesToSuggestCompiler injectable)
        {
            return this;
        }

        public virtual bool HasOutPutMovies()
        {
            return OutPutMovies != null &&  OutPutMovies.Items.Any();
        }

    }
}
