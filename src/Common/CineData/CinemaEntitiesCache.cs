/*
 * Holds a process-wide in-memory set of cinema documents, loaded from the cinema collection on
 * first use of Instance and read by the cinema factory's searches. Update() clears and reloads the
 * whole set. Update(cinema) swaps one entry by link.
 */
namespace Common.CineData
{
    using System.Collections.Generic;
    using System.Linq;
    using SharedObject;

    public sealed class CinemaEntitiesCache: HashSet<Cinema>
    {
        public static CinemaEntitiesCache Instance => Lazy.Value;
        private static readonly System.Lazy<CinemaEntitiesCache> Lazy =
            new System.Lazy<CinemaEntitiesCache>(() => new CinemaEntitiesCache());

        public CinemaEntitiesCache()
        {
            if (this.Count == 0)
                this.UnionWith(MongoContext.Instance.CinemaFactory.GetItems());
        }

        public void Update()
        {
            Clear();
            UnionWith(MongoContext.Instance.CinemaFactory.GetItems());
        }

        public void Update(Cinema cinema)
        {
            var existCinema =
                this.FirstOrDefault(a => a.Link == cinema.Link);
            if(existCinema == null)
                return;
            this.Remove(existCinema);
            this.Add(cinema);
        }
    }
}
