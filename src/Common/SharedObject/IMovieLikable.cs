/*
 * Exposes a liked movie's roles, link and underlying film base.
 */
using System.Collections.Generic;

namespace Common.SharedObject
{
    public interface IMovieLikable
    {
        List<RoleLiked> GetRoles();
        string GetLink();
        IFilmBase Movie { get; }
    }
}
