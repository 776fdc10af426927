/*
 * Wraps a news item with a Marked flag and a Level. Every Mark call overwrites both, so the last
 * match wins: a news marked 4 for a movie and then 2 for a tag ends at Level 2. The levels used
 * are 1 for a person, 2 for a tag, 3 for a cinema actor and 4 for a movie.
 */
using Common.SharedObject;

namespace Evrifen
{
    public class UserNewsTracked
    {
        public UserNewsTracked(News news)
        {
            News = news;
        }

        public News News { get; }
        public bool Marked { get; private set; }
        public int Level { get; private set; }

        public void Mark(int level, bool mark = true)
        {
            Marked = mark;
            Level = level;
        }
    }
}
