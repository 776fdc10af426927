/*
 * Exposes a film's link and name as read-only members.
 */
namespace Common.SharedObject
{
    public interface IFilmBase
    {
        string Link { get; }
        string Name { get; }
    }
}
