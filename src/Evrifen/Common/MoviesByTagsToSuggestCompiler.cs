using Common.SharedObject;
using Evrifen.Common;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evrifen.Common
{
    public class MoviesByTagsToSuggestCompiler : MoviesToSuggestCompiler
    {

        public MoviesByTagsToSuggestCompiler(MoviesToSuggestArgs args) : base(args)
        {
        }

        public override MoviesToSuggestCompiler Compute()
        {
            var factory = new TagsToDiscreditFactory(Args);
            factory.Build();
            // The route is sized from the number of input movies.
            var RouteCycle = new RouteCycleFactory(Args.User, Args.InputMovies.Items.Count());
            RouteCycle.Build();
            if (RouteCycle.HasRoute())
            {
                // Each element asks for MoviesCount films at its TagDegree. Picked films are
                // removed from the input so later elements can't repeat them.
                RouteCycle.RouteCycle.GetElements().ForEach((RouteCycleModel element)=>
                    {
                        var MoviesSuggestor = new MoviesSuggestorByDegreeBuilder(Args.InputMovies, Args.User, factory.Tags, element.TagDegree, element.MoviesCount);
                        MoviesSuggestor.Compute();
                        if (OutPutMovies == null)
                            OutPutMovies = MoviesSuggestor.OutPutMovies;
                        else
                            OutPutMovies.Items.AddRange(MoviesSuggestor.OutPutMovies.Items);
                        Args.InputMovies.Items.RemoveAll((a) => OutPutMovies.Items.Any(b=>a.Link == b.Link));
                    });
            }

            // Unpicked input movies are appended after the routed picks, so routed suggestions
            // come first. With no route the output stays empty.
            OutPutMovies?.Items.AddRange(Args.InputMovies.Items);
            return base.Compute();
        }

        public override MoviesToSuggestCompiler Inject(MoviesToSuggestCompiler injectable)
        {
            // If either compiler has nothing, the list is left unchanged.
            if (!HasOutPutMovies() || !injectable.HasOutPutMovies())
                return this;

            var skip = 0;
            // Slots 5, 10, 15 and so on are replaced in turn by the injected movies until those
            // run out. Index 0 is never replaced. Example: 12 items and 1 injected movie changes
            // only index 5. An injected movie also stands later among the unpicked ones; only its
            // first place is kept, so each movie is listed once.
            this.OutPutMovies.Items.Select((m, i) => new { item = m, index = i }).ToList().ForEach(item =>
            {
                if (item.index > 0 && item.index% 5 == 0 && skip < injectable.OutPutMovies.Items.Count)
                {
                    OutPutMovies.ReplaceMovie(item.index, injectable.OutPutMovies.Items.ElementAt(skip));
                    skip++;
                }
            });
            OutPutMovies.Items = OutPutMovies.Items.DistinctBy(a => a.Link).ToList();
            return base.Inject(injectable);
        }

    }
}
