/*
 * Shared table mapping each news sentence type to a builder of its sentence factory. Movie is
 * paired with MovieLiked, CinemaActor with Cinema and Tag with ElementLiked. Get passes the
 * untyped model through an 'as' cast, so a model of the wrong type reaches the factory as null
 * rather than failing here. An unregistered type throws KeyNotFoundException, and each Get call
 * builds a new factory.
 */
using Common.SharedObject;
using CineBot.Utilities;
using Evrifen;
using System;
using System.Collections.Generic;

namespace Evrifen
{
    public class UserNewsSentenceFabric : Dictionary<UserNewsSentenceType, Func<UserNewsTracked, object, string, UserNewsSentenceFactory>>
    {
        public static UserNewsSentenceFabric Instance { get => instance; }
        /// <summary>
        /// The private constructor runs once during this static initialisation, so the table is
        /// filled before Instance is first read.
        /// </summary>
        static readonly UserNewsSentenceFabric instance = new UserNewsSentenceFabric();

        UserNewsSentenceFabric()
        {
            Add(UserNewsSentenceType.Movie, (newsTracked, model, text) =>
            {
                return new UserNewsSentenceMovieFactory(newsTracked, model as MovieLiked, text);
            });

            Add(UserNewsSentenceType.CinemaActor, (newsTracked, model, text) =>
            {
                return new UserNewsSentenceCinemaActorFactory(newsTracked, model as Cinema, text);
            });

            Add(UserNewsSentenceType.Tag, (newsTracked, model, text) =>
            {
                return new UserNewsSentenceTagFactory(newsTracked, model as global::Common.SharedObject.ElementLiked, text);
            });
        }

        public UserNewsSentenceFactory Get(UserNewsSentenceType type, UserNewsTracked newsTracked, object model, string text)
        {
            return this[type].Invoke(newsTracked, model, text);
        }
    }
}
