/*
 * Extends IActorLiked with a read-only list of ActorWithMovieLikedItem entries.
 */
using System.Collections.Generic;
using Common.SharedObject;
using Common.SharedObject.Filmography;

namespace Common.Suggestion.Movie
{
    public interface IActorWithMovieLiked : IActorLiked
    {
        List<ActorWithMovieLikedItem> Movies { get; }
    }
}
