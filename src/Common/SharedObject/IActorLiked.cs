/*
 * Exposes the liked Actor as a read-only property.
 */
using Common.SharedObject.User;

namespace Common.SharedObject
{
    public interface IActorLiked
    {
        Actor Actor { get; }
    }
}
