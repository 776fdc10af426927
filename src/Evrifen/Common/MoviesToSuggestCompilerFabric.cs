/*
 * Single shared table mapping each compiler type to a lambda that builds a compiler from the given
 * args. The private constructor registers ByTags and ByFavoritesActors, and Instance exposes the
 * one table. Get builds a new compiler on every call, so results share no compiler state.
 */
using Common.SharedObject;
using Evrifen.Common;
using System;
using System.Collections.Generic;

namespace Evrifen.Common
{
    public class MoviesToSuggestCompilerFabric : Dictionary<MoviesToSuggestCompilerType, Func<MoviesToSuggestArgs, MoviesToSuggestCompiler>>
    {
        private MoviesToSuggestCompilerFabric()
        {
            Add(MoviesToSuggestCompilerType.ByTags, (args) =>
            {
                return new MoviesByTagsToSuggestCompiler(args);
            });

            Add(MoviesToSuggestCompilerType.ByFavoritesActors, (args) =>
            {
                return new MoviesByFavoritesActorToSuggestCompiler(args);
            });
        }

        public MoviesToSuggestCompiler Get(MoviesToSuggestCompilerType type, MoviesToSuggestArgs args)
        {
            // A type with no registered builder throws KeyNotFoundException.
            return this[type].Invoke(args);
        }

        public static MoviesToSuggestCompilerFabric Instance { get; } = new MoviesToSuggestCompilerFabric();
    }
}
