/*
 * Reads and writes cinema documents in a MongoDB collection and answers movie searches, mostly
 * from the in-memory CinemaEntitiesCache rather than the database. Writes block on the driver's
 * async calls. Update also pushes each replaced cinema into the cache by link. Adding a cinema
 * first looks it up by link, so an existing document is replaced under its own Id instead of
 * duplicated. GetMoviesByFilterArgs does the combined filtering and paging, and GetSuggestedMovies
 * builds on it.
 */
namespace Common.CineData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Common.SharedObject;
    using Evrifen.Common;
    using MongoDB.Driver;
    using CineBot.Utilities;


    public class CinemaCollectionFactory : CollectionFactory<Cinema>
    {
        public CinemaCollectionFactory(MongoDatabaseBase db, string collectionName) : base(db, collectionName)
        {
        }

        /// <summary>
        /// Queries the database, not the cache; SingleOrDefault throws if two documents share the
        /// link.
        /// </summary>
        public Cinema GetCinemaByUrl(string link)
        {
            return GetCollectionQuery().SingleOrDefault(a => a.Link == link);
        }

        public List<Cinema> GetCinemaByUrls(List<string> urls)
        {
            // Matches exact links against the cache rather than the database.
            return CinemaEntitiesCache.Instance.Where(a => urls.Contains(a.Link)).ToList();
        }

        public override void Add(Cinema cinema)
        {
            var exitCinema = GetCinemaByUrl(cinema.Link);
            // An existing document with the same link lends its Id, so the replace in Update
            // targets that document instead of inserting a second copy.
            if (exitCinema != null)
            {
                cinema.Id = exitCinema.Id;
                Update(cinema);
            }
            else
                base.Add(cinema);
        }

        public void Update(Cinema cinema)
        {
            var filter = Builders<Cinema>.Filter.Eq(s => s.Id, cinema.Id);
            Task<ReplaceOneResult> serveTask =
                Db.GetCollection<Cinema>(CollectionName).ReplaceOneAsync(filter, cinema);
            // Blocks until the replace finishes; driver errors surface wrapped in an
            // AggregateException.
            serveTask.Wait();
            // The cached entry with the same link is swapped for this object; a link not already
            // cached is not added.
            CinemaEntitiesCache.Instance.Update(cinema);
        }

        public Cinema GetProjectedCinemaByName(string name)
        {
            // Newest release comes first, so when several cinemas share a name (ignoring case) the
            // most recent one is returned.
            return CinemaEntitiesCache.Instance.OrderByDescending(a=>a.ReleaseDate).FirstOrDefault(a => String.Equals(a.Name, name, StringComparison.CurrentCultureIgnoreCase));
        }

        public List<Cinema> GetCinemasByName(string name)
        {
            // Case-insensitive substring match on ExtraNames only, e.g. "star" matches an extra
            // name "Star Wars".
            return CinemaEntitiesCache.Instance.Where(a => a.ExtraNames.Any(b=>b.ToLower().Contains(name.ToLower())))
                .OrderByDescending(a=>a.ReleaseDate).ToList();
        }

        public List<Cinema> GetCinemasByNames(List<string> names)
        {
            // Loads the whole collection and keeps exact, case-sensitive Name matches.
            return GetItems().Where(a => names.Any(b => a.Name == b)).ToList();
        }

        public List<Cinema> GetCinemaByCategory(List<string> categories)
        {
            // Inputs are lower-cased and trimmed; stored category names are only lower-cased
            // before comparing.
            categories = categories.Select(a => a.ToLower().Trim()).ToList();
            return GetItems()
                .Where(a => a.Categories.Any(b => categories.Contains(b.Name.ToLower()))).ToList();
        }

        public List<Cinema> GetMoviesByFilterArgs(List<string> categories, List<string> tags, DateTime startDate, DateTime endDate,
            List<string> participants, NoteArgumentEnity noteEntity, int start = 0, int offset = -1)
        {
            // A null list means no filter on that field.
            if (categories == null)
                categories = new List<string>();
            if (participants == null)
                participants = new List<string>();
            if (tags == null)
                tags = new List<string>();
            // -1 means no limit: the database document count becomes the Take size.
            if (offset == -1)
                offset = GetCollectionQuery().Count();

            // Categories and tags are lower-cased and trimmed to match the lower-cased stored names.
            categories = categories.Select(a => a.ToLower().Trim()).ToList();
            tags = tags.Select(a => a.ToLower().Trim()).ToList();
            // Each clause is skipped when its argument is empty: no categories, tags or
            // participants, both dates at MinValue, or a null noteEntity. Categories and tags need
            // any one match. Participants match an actor, director, producer or writer by
            // case-insensitive full name. Dates are inclusive. For Equal, a note of 3.5 keeps
            // SpectatorNote in [3.5, 4), and a note of 3 keeps [3, 4). Paging by start and offset
            // runs after sorting by release date, then SeanceNumber, both descending.
            var movies =
                CinemaEntitiesCache.Instance.OrderByDescending(
                    a => a.ReleaseDate)
                    .Where(
                        a =>
                            (!categories.Any() ||
                             a.Categories.Any(b => categories.Any(c => b.Name.ToLower() == c)))
                            && (!tags.Any() || (a.Tags != null && a.Tags.Any(b => tags.Any(c => b.ToLower() == c))))
                            &&
                            ((startDate == DateTime.MinValue && endDate == DateTime.MinValue) ||
                             (a.ReleaseDate >= startDate && a.ReleaseDate <= endDate)) &&
                            (noteEntity == null ||
                             (noteEntity.Operator == NoteOperatorEnum.Equal && a.SpectatorNote >= noteEntity.Note && a.SpectatorNote < Math.Truncate(noteEntity.Note + 1)) ||
                             (noteEntity.Operator == NoteOperatorEnum.GreatThan && a.SpectatorNote > noteEntity.Note) ||
                             (noteEntity.Operator == NoteOperatorEnum.LessThan && a.SpectatorNote < noteEntity.Note)) &&
                            (!participants.Any() || 
                                participants.Any(
                                    b =>
                                        a.Actors.Any(c => c.FullName.ToLower() == b.ToLower()) ||
                                        a.Directors.Any(c => c.FullName.ToLower() == b.ToLower()) ||
                                        a.Producers.Any(c => c.FullName.ToLower() == b.ToLower()) ||
                                        a.Writers.Any(c => c.FullName.ToLower() == b.ToLower()))))
                    .OrderByDescending(a => a.ReleaseDate)
                    .ThenByDescending(a => a.SeanceNumber).Skip(start).Take(offset).ToList();

            movies.ForEach(cinema =>
            {
                // Cinemas without a main photo take the first gallery image; the cache holds these
                // same objects, so the cached entries change too.
                if (cinema.Photo.IsNullOrEmpty() && cinema.Photos.Any())
                {
                    cinema.Photo = cinema.Photos[0].Image;
                }
            });

            // Re-sorts only the page already taken. Within one release date, descending Photo
            // order puts cinemas with a non-empty photo before empty or null ones.
            return
                movies.OrderByDescending(a => a.ReleaseDate).ThenByDescending(a => a.Photo).ToList();
        }

        public List<Cinema> GetSuggestedMovies(UserConversations user, DateTime startDate, DateTime endDate, 
            List<string> participants, NoteArgumentEnity noteEntity, int start = 0, int offset = -1)
        {
            // Missing liked lists are created on the user object itself, so the caller's user is
            // changed.
            if (user.CategoriesLikedForMovies == null)
                user.CategoriesLikedForMovies = new ElementsSystemLiked();

            var categoryElements = user.CategoriesLikedForMovies.Elements;

            if (user.TagsLikedForMovies == null)
                user.TagsLikedForMovies = new ElementsSystemLiked();

            var tagElements = user.TagsLikedForMovies.Elements;

            // Liked category and tag names feed the filter unpaged; a null Elements list becomes a
            // null argument, which means no filter.
            var repo = new MoviesRepository(
                GetMoviesByFilterArgs( categoryElements?.Select(a => a.Name.ToLower()).ToList() , tagElements?.Select(a => a.Name.ToLower()).ToList(), startDate, endDate,
                        participants, noteEntity).ToList());

            var con = new MoviesToSuggestFactory(new MoviesToSuggestArgs(repo, user));
            con.Build();
            // Paging applies to the suggestions, not to the filter call above; -1 becomes
            // int.MaxValue.
            if (offset == -1)
                offset = int.MaxValue;
            return con.OutPutMovies.Items.Where(a => a.HasPromotionalPhoto()  && a.AreadyProjected()).Skip(start).Take(offset).Select(a => a as Cinema).ToList();
        }
		
	    public void AddMovieTag(string movieUrl, string tag)
        {
            // Reads straight from the database, so the tag list edited is the stored one.
            var cinema = GetCollectionQuery().SingleOrDefault(a => a.Link == movieUrl);
            if(cinema == null)
                return;
            if(cinema.Tags == null)
                cinema.Tags = new List<string>();
            // The tag is added only if no existing tag equals it ignoring case; Update runs either
            // way.
            if (cinema.Tags.All(a => a.ToLower() != tag.ToLower()))
            {
                cinema.Tags.Add(tag);
            }
            Update(cinema);
        }

        public void RemoveMovieTag(string movieUrl, string tag)
        {
            var cinema = GetCollectionQuery().SingleOrDefault(a => a.Link == movieUrl);
            if(cinema?.Tags == null)
                return;
            // List.Remove is case-sensitive and removes only the first equal entry.
            cinema.Tags.Remove(tag);
            Update(cinema);
        }

        public List<Cinema> GetMoviesByLessTags(int start, int offset)
        {
            // Pulls the whole collection into memory, keeps cinemas that have a tag list at all
            // (even an empty one), then pages.
            return
                GetCollectionQuery().AsEnumerable().Where(a => a.Tags != null).Skip(start).Take(offset).ToList();
        }

        public void DeleteCinemasByUrls(List<string> urls)
        {
            // Matches exact links on a full load of the collection; each match is deleted by Id in
            // its own blocking call.
            var cinemas = GetItems().Where(a => urls.Any(b => b == a.Link)).ToList();
            if(!cinemas.Any())
                return;
            cinemas.ForEach(DeleteCinema);
        }

        public void DeleteCinema(Cinema cinema)
        {
            // Deletes only from the database; the cache is left as it is.
            Task serveTask =
                Db.GetCollection<Cinema>(CollectionName)
                    .DeleteOneAsync(Builders<Cinema>.Filter.Eq(s => s.Id, cinema.Id));
            serveTask.Wait();
        }
    }
}
