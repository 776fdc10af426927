using Common.SharedObject.User;

namespace Common.SharedObject
{
    /// <summary>
    /// Liked role of an actor, found through a keyword.
    /// </summary>
    public interface IRoleLiked : IActorLiked
    {
        /// <summary>
        /// Mot clé retrouvé dans les commentaires critiques pour retrouver le role 
        /// </summary>
        string Pattern { get; }
    }
}
