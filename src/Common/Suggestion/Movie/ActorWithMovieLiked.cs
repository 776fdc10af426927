/*
 * Groups rated movies by actor. ActorWithMovieLikedsFactory keeps one ActorWithMovieLiked per
 * actor full name and appends each movie, with its appreciation level, to that actor's list.
 */
using Common.SharedObject;
using Common.SharedObject.User;
using System.Collections.Generic;
using System.Linq;
using Common.CineData;

namespace Common.Suggestion.Movie
{
    public class ActorWithMovieLiked : IActorWithMovieLiked, IActorLiked
    {
        /// <summary>
        /// Every instance starts with an empty movie list, so SetElement can append without a null
        /// check.
        /// </summary>
        private ActorWithMovieLiked()
        {
            this.Movies = new List<ActorWithMovieLikedItem>();
        }

        public ActorWithMovieLiked(Actor actor) : this()
        {
            this.Actor = actor;
        }
        
        public Actor Actor { get; set; }

        public List<ActorWithMovieLikedItem> Movies { get; set; }
    }

    public class ActorWithMovieLikedItem
    {
        public ActorWithMovieLikedItem(IFilmBase movie, NoteOptionsChoiceType type)
        {
            this.Movie = movie;
            this.Appreciation = type;
        }

        public IFilmBase Movie { get; private set; }
        public NoteOptionsChoiceType Appreciation { get; private set; }
    }

    public class ActorWithMovieLikedsFactory
    {
        public List<ActorWithMovieLiked> Elements { get; private set; }

        public ActorWithMovieLikedsFactory()
        {
            Elements = new List<ActorWithMovieLiked>();
        }

        public void SetElement(Actor actor, IFilmBase movie, NoteOptionsChoiceType appreciation)
        {
            // Actors are keyed by FullName, not by object identity, so two Actor objects with the
            // same name share one entry. Adding only when the name is absent keeps one entry per
            // name, so the SingleOrDefault below finds it.
            if (Elements.All(a => a.Actor.FullName != actor.FullName))
                Elements.Add(new ActorWithMovieLiked(actor));

            ActorWithMovieLiked actorElement = Elements.SingleOrDefault(a => a.Actor.FullName == actor.FullName);
            actorElement.Movies.Add(new ActorWithMovieLikedItem(movie, appreciation));
        }
    }
}
