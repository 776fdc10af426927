/*
 * Tests the ranking and storage of movie suggestions against the shared MongoContext and
 * CinemaEntitiesCache singletons. Films are saved through CinemaFactory, users are built in
 * memory, and Suggest refreshes the cache and returns the ranked film names. Every link and tag
 * carries a per-instance prefix, so the ranking only sees the current test's data. The last tests
 * show that a user's stored list is served again until SetUpToCompile marks it for rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.CineData;
using Common.SharedObject;
using Common.SharedObject.User;
using MongoDB.Bson;
using Xunit;

namespace CineBot.Tests
{
    public class SuggestionsStoreTests
    {
        /// <summary>
        /// Eight hex characters of a fresh GUID; xUnit builds a new class instance for each test,
        /// so each test gets its own prefix.
        /// </summary>
        private readonly string _prefix = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Day offset for the next film: first film is 10 days old, the second 11, and so on;
        /// setting it to -2 makes the next film 10-(-2)... i.e. 8 days old, newer than all earlier
        /// ones.
        /// </summary>
        private int _age;

        private Cinema Film(string name, string tag, Actor actor = null)
        {
            // Each new film is released a day before the previous one, so the filter lists them in creation order.
            var film = new Cinema { Link = $"/{_prefix}/{name}", Name = name, Photo = name + ".jpg", SpectatorNote = 4, ReleaseDate = DateTime.Now.AddDays(-10 - _age++) };
            film.Tags.Add(Tag(tag));
            if (actor != null) film.Actors.Add(actor);
            // Saved at once, so the next Suggest call can rank it.
            MongoContext.Instance.CinemaFactory.Add(film);
            return film;
        }

        /// <summary>
        /// Prefixing keeps the user's liked tags from matching films of other tests.
        /// </summary>
        private string Tag(string tag) => $"{_prefix}-{tag}";

        /// <summary>
        /// A new ObjectId per user keeps the stored suggestion list separate for each test user.
        /// </summary>
        private UserConversations User(params (string tag, int degree)[] tags)
        {
            var user = new UserConversations { Id = ObjectId.GenerateNewId().ToString() };
            foreach (var (tag, degree) in tags)
                user.TagsLikedForMovies.Elements.Add(new ElementLiked { Name = Tag(tag), Degree = degree });
            return user;
        }

        private static MovieLiked Liked(Cinema film, string pattern = null)
        {
            // Only link and name are copied; pattern stays null unless given.
            return new MovieLiked { Movie = new FilmBase { Link = film.Link, Name = film.Name }, Pattern = pattern };
        }

        private static List<string> Suggest(UserConversations user)
        {
            // Refreshed before every query so films added since the last call are visible to the
            // ranking.
            CinemaEntitiesCache.Instance.Update();
            return MongoContext.Instance.CinemaFactory.GetSuggestedMovies(user, DateTime.MinValue, DateTime.MinValue, null, null).Select(a => a.Name).ToList();
        }

        [Fact]
        public void LikedTagsComeFirstByDegreeAndLikedFilmsAreRemoved()
        {
            // "seen" shares tag t3 but is liked as NotInterested below, so the expected list
            // leaves it out.
            foreach (var (name, tag) in new[] { ("t3a", "t3"), ("t3b", "t3"), ("t4a", "t4"), ("t4b", "t4"), ("t5a", "t5"), ("t5b", "t5"), ("seen", "t3") })
                Film(name, tag);
            var user = User(("t5", 5), ("t4", 4), ("t3", 3));
            user.Movies.Elements.Add(Liked(new Cinema { Link = $"/{_prefix}/seen", Name = "seen" }, ElementLikedMovieType.NotInterested.ToString()));

            // t4b falls behind both t3 films, so the order is not a plain sort by tag degree.
            Assert.Equal(new[] { "t5a", "t5b", "t4a", "t3a", "t3b", "t4b" }, Suggest(user));
        }

        [Fact]
        public void ALowerDegreeGetsOneSlotAfterThreeOfTheTopDegree()
        {
            foreach (var (name, tag) in new[] { ("t3a", "t3"), ("t3b", "t3"), ("t5a", "t5"), ("t5b", "t5"), ("t5c", "t5"), ("t5d", "t5"), ("t5e", "t5") })
                Film(name, tag);

            // Three t5 films, then one t3 film, then the pattern repeats: t5d, t5e, t3b.
            Assert.Equal(new[] { "t5a", "t5b", "t5c", "t3a", "t5d", "t5e", "t3b" }, Suggest(User(("t5", 5), ("t3", 3))));
        }

        [Fact]
        public void TagsOfTheLastLikedFilmAreDiscredited()
        {
            Film("f4", "t4");
            Film("f5", "t5");
            var last = Film("last", "t5");
            var user = User(("t5", 5), ("t4", 4));
            // Before any like, the two t5 films lead and the t4 film comes last.
            Assert.Equal(new[] { "f5", "last", "f4" }, Suggest(user));

            user.Movies.Elements.Add(Liked(last));
            // Without marking the list for compiling, the stored first result would be returned
            // again.
            MongoContext.Instance.MoviesToSuggest.SetUpToCompile(user.Id);
            // The liked film is gone, and f4 (degree 4) now ranks above f5 (degree 5) because f5
            // shares tag t5 with the last liked film.
            Assert.Equal(new[] { "f4", "f5" }, Suggest(user));
        }

        [Fact]
        public void AFavouriteActorsFilmTakesEveryFifthSlot()
        {
            // The actor is linked only through the role of a liked film elsewhere, not through any
            // tag.
            var actor = new Actor { FullName = "Catherine Deneuve", Link = $"/{_prefix}/deneuve" };
            foreach (var name in new[] { "c1", "c2", "c3" }) Film(name, "other");
            var withActor = Film("c4", "other", actor);
            foreach (var name in new[] { "a1", "a2", "a3" }) Film(name, "t5");
            var user = User(("t5", 5), ("other", 1));
            var liked = new MovieLiked { Movie = new FilmBase { Link = "/ailleurs", Name = "Belle de jour" } };
            liked.Roles.Add(new RoleLiked { Person = actor, Pattern = NoteOptionsChoiceType.Monumental.ToString() });
            user.Movies.Elements.Add(liked);

            // c4, created after c1 to c3, takes c3's place as the sixth and last slot.
            Assert.Equal(new[] { "a1", "a2", "a3", "c1", "c2", "c4" }, Suggest(user));

            // A user with no liked tags still gets the actor's film.
            var noTags = new UserConversations { Id = ObjectId.GenerateNewId().ToString() };
            noTags.Movies.Elements.Add(liked);
            Assert.Contains(withActor.Name, Suggest(noTags));
        }

        [Fact]
        public void TheStoredListIsReadBackUntilSetToCompile()
        {
            Film("old", "t5");
            var user = User(("t5", 5));
            // A brand-new user has no stored list yet.
            Assert.False(MongoContext.Instance.MoviesToSuggest.ReadyToSetupCompilableState(user.Id));
            Assert.Equal(new[] { "old" }, Suggest(user));
            var stored = MongoContext.Instance.MoviesToSuggest.GetMoviesToSuggest(user.Id);
            // Right after the first compile the stored list is not flagged for recompiling.
            Assert.False(stored.ToCompile);
            Assert.Equal(new[] { $"/{_prefix}/old" }, stored.Items.Select(a => a.Link));

            _age = -2;
            Film("new", "t5");
            // The stored list is served, so the newer film is absent.
            Assert.Equal(new[] { "old" }, Suggest(user));

            MongoContext.Instance.MoviesToSuggest.SetUpToCompile(user.Id);
            // After the flag, the rebuild puts the newer film first and stores both.
            Assert.Equal(new[] { "new", "old" }, Suggest(user));
            Assert.Equal(2, MongoContext.Instance.MoviesToSuggest.GetMoviesToSuggest(user.Id).Items.Count);
        }

        [Fact]
        public void TheStoredListComesBackWholeWhenAFavouriteActorsFilmArrives()
        {
            var actor = new Actor { FullName = "Jean Gabin", Link = $"/{_prefix}/gabin" };
            foreach (var name in new[] { "a1", "a2", "a3" }) Film(name, "t5");
            foreach (var name in new[] { "c1", "c2", "c3" }) Film(name, "other");
            var user = User(("t5", 5), ("other", 1));
            var liked = new MovieLiked { Movie = new FilmBase { Link = "/ailleurs", Name = "Quai des brumes" } };
            liked.Roles.Add(new RoleLiked { Person = actor, Pattern = NoteOptionsChoiceType.Monumental.ToString() });
            user.Movies.Elements.Add(liked);
            var stored = new[] { "a1", "a2", "a3", "c1", "c2", "c3" };
            Assert.Equal(stored, Suggest(user));

            // A fresh compile would put the new film in c3's slot.
            Film("c4", "other", actor);
            // The stored list comes back unchanged, c3 included.
            Assert.Equal(stored, Suggest(user));
        }
    }
}
