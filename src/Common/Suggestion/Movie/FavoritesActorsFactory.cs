/*
 * Picks favorite actors from rated movies. After Build runs, they are exposed through OutPutRoles,
 * each with the movies that earned the pick. OutPutRoles stays null until Build is called.
 */
using Common.SharedObject;
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;

namespace Common.Suggestion.Movie
{
    public class FavoritesActorsFactory
    {
        private IEnumerable<IMovieLikable> _movies;

        public IEnumerable<IActorWithMovieLiked> OutPutRoles { get; private set; }

        public FavoritesActorsFactory(IEnumerable<IMovieLikable> movies)
        {
            this._movies = movies;
        }

        public void Build()
        {
            ActorWithMovieLikedsFactory elementsFactory = new ActorWithMovieLikedsFactory();

            _movies.ForEach(movie =>
            {
                if (!movie.GetRoles().Any())
                    return;

                // Every role marked Monumental counts at once, giving one entry per role.
                movie.GetRoles().Where(a => a.Pattern == NoteOptionsChoiceType.Monumental.ToString())
                                .ForEach(role =>
                                {
                                    elementsFactory.SetElement(role.Person, movie.Movie, NoteOptionsChoiceType.Monumental);
                                });

                // Excellent roles count only when the same person link holds at least four of them
                // in this movie. DistinctBy then keeps one role per link, so the movie is added
                // once for that person. For example, four Excellent roles for one link give one
                // entry, while three give none.
                movie.GetRoles().Where(a => a.Pattern == NoteOptionsChoiceType.Excellent.ToString())
                                .GroupBy(a => a.Person.Link, a => a)
                                .Where(a => a.Count() >= 4)
                                .SelectMany(a => a)
                                .DistinctBy(a => a.Person.Link)
                                .ForEach(role =>
                                {
                                    elementsFactory.SetElement(role.Person, movie.Movie, NoteOptionsChoiceType.Excellent);
                                });
            });

            OutPutRoles = elementsFactory.Elements
                                         .AsEnumerable();
        }
    }
}
