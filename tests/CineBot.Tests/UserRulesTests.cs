/*
 * Checks the in-memory rules of UserConversations and its parts, with no database involved. It
 * covers e-mail validation, favourite rooms, reminder status changes, liked tags, categories and
 * movies, the timing of repeated questions, sender data and per-channel conversation history,
 * navigation levels and subscriptions. One test copies a user and two enums through
 * DataContractSerializer and checks the rules still hold on the copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Common.SharedObject;
using Common.SharedObject.User;
using Common.Utilities;
using Xunit;

namespace CineBot.Tests
{
    public class UserRulesTests
    {
        private static MovieLiked Liked(string link, string pattern = null, int degree = 0)
        {
            // The link doubles as the name, so GetLink results compare against the strings passed
            // in.
            return new MovieLiked { Movie = new FilmBase { Link = link, Name = link }, Pattern = pattern, Degree = degree };
        }

        [Theory]
        [InlineData("jean.dupont@exemple.fr", true)]
        [InlineData("contact@bücher.fr", true)]
        [InlineData("", false)]
        [InlineData("jean.dupont@", false)]
        [InlineData("jean..dupont@exemple.fr", false)]
        public void EmailCheck(string email, bool valid)
        {
            // The cases accept a non-ASCII domain and reject an empty string, a missing domain and
            // two consecutive dots.
            Assert.Equal(valid, new EmailAddressValidator(email).IsValidEmail());
        }

        [Fact]
        public void RoomsFavouritesFirstByConsultedCount()
        {
            var user = new UserConversations();
            // Each AddRoom call increments ConsultedCount, so A reaches 5 and B reaches 9.
            for (var i = 0; i < 5; i++) user.AddRoom("A", true);
            for (var i = 0; i < 9; i++) user.AddRoom("B");
            user.AddRoom("C", true);
            user.AddRoom("D", true);
            // D keeps its single consultation but stops being a favourite.
            user.UnSetFavoriteRoom("D");

            // Favourites A (5) and C (1) precede B (9), so favourite status outranks the count; D
            // comes last.
            Assert.Equal(new[] { "A", "C", "B", "D" }, user.GetFavoriteRooms().Select(a => a.Name));
            Assert.Equal(9, user.Rooms.Single(a => a.Name == "B").ConsultedCount);
        }

        [Fact]
        public void RemindersMoveThroughTheirStatuses()
        {
            var user = new UserConversations();
            // Date is in the past, so this reminder is due.
            var due = new UserMovieToRemindModel { Movie = Liked("m1"), Date = DateTime.Now.AddDays(-2) };
            var later = new UserMovieToRemindModel { Movie = Liked("m2"), Date = DateTime.Now.AddDays(2) };
            var active = new UserMovieToRemindModel { Movie = Liked("m3") };
            user.MoviesToRemind.AddRange(new[] { due, later, active });
            due.SetReadyToRemind();
            later.SetReadyToRemind();
            // Activated without a date, so it is the reminder currently being set up.
            active.SetActivated();

            Assert.Same(active, user.GetCurrentMovieToSetUpRemind());
            // Moves the activated reminder back to ready-to-activate.
            user.ResetStatusToReadyActivate();
            Assert.True(active.IsReadyToActivated());

            Assert.True(user.HasMovieToSuggested());
            // Only the ready reminder whose date has passed is returned; the one dated two days
            // ahead is not.
            Assert.Equal(new[] { due }, user.GetMoviesReadyToSuggest());
            user.SuggestMovies();
            Assert.True(due.IsSuggested());
            // Once marked suggested, the due reminder no longer counts as pending.
            Assert.False(user.HasMovieToSuggested());
            // The future reminder keeps its ready-to-remind status.
            Assert.True(later.IsReadyToRemind());
        }

        private static T DataContractCopy<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, value);
            // Rewinding is required; otherwise ReadObject would start at the end of the written
            // data.
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }

        [Fact]
        public void AUserRestoredByTheDataContractSerializerKeepsItsRules()
        {
            // Rooms is null before the copy, so the room calls on the restored user run without
            // it.
            var user = new UserConversations { Rooms = null };
            var due = new UserMovieToRemindModel { Movie = Liked("m1"), Date = DateTime.Now.AddDays(-2) };
            due.SetReadyToRemind();
            user.MoviesToRemind.Add(due);

            var restored = DataContractCopy(user);

            Assert.Equal(new[] { "m1" }, restored.GetMoviesReadyToSuggest().Select(a => a.Movie.GetLink()));
            restored.UnSetFavoriteRoom("A");
            // Unsetting a room the user never had leaves no favourites.
            Assert.Empty(restored.GetFavoriteRooms());
            // Both enums survive the round trip by value.
            Assert.Equal(ElementLikedMovieType.AlreadySeenAndLiked, DataContractCopy(ElementLikedMovieType.AlreadySeenAndLiked));
            Assert.Equal(NoteOptionsChoiceType.Excellent, DataContractCopy(NoteOptionsChoiceType.Excellent));
        }

        [Fact]
        public void ReminderDateToWatch()
        {
            var today = new UserMovieToRemindModel { Date = DateTime.Today.AddHours(20).AddMinutes(30) };
            var other = new UserMovieToRemindModel { Date = new DateTime(2030, 10, 14, 18, 0, 0) };

            // A date today is shown as the French word for today plus a 24-hour time.
            Assert.Equal("aujourd'hui à 20:30", today.GetDateToWatch());
            // Any other date gets the French weekday, day number and month name before the time.
            Assert.Equal("lundi 14 octobre à 18:00", other.GetDateToWatch());
        }

        [Fact]
        public void LikedTagsAndCategories()
        {
            var user = new UserConversations();
            Assert.False(user.HasCartegoriesLiked());
            Assert.False(user.HasTagsLiked());
            user.CategoriesLikedForMovies.Elements.Add(new ElementLiked { Name = "drame", Degree = 5 });
            user.CategoriesLikedForMovies.Elements.Add(new ElementLiked { Name = "comédie", Degree = 2 });
            user.TagsLikedForMovies.Elements.Add(new ElementLiked { Name = "drame", Degree = 4 });
            user.TagsLikedForMovies.Elements.Add(new ElementLiked { Name = "espace", Degree = 3 });

            // Categories come before tags, and "drame", present in both, appears once.
            Assert.Equal(new[] { "drame", "comédie", "espace" }, user.GetTagsNames());
            // With 3, "comédie" (degree 2) is dropped, while "drame" (degrees 5 and 4) and
            // "espace" (3) stay.
            Assert.Equal(new[] { "drame", "espace" }, user.GetTagsNames(3));
            Assert.True(user.HasCartegoriesLiked() && user.HasTagsLiked());
            // Not complete until IterationRevival reaches the value set below.
            Assert.False(user.CategoriesLikedIsComplete());
            user.CategoriesLikedForMovies.IterationRevival = 10;
            Assert.True(user.CategoriesLikedIsComplete());

            var tags = user.TagsLikedForMovies;
            // Matches the degree exactly: "drame" (4) is not returned for 3.
            Assert.Equal(new[] { "espace" }, tags.GetElements(3));
            // The list excludes names: removing "drame" leaves nothing at degree 4.
            Assert.Empty(tags.GetElements(4, new List<string> { "drame" }));
            // Several degrees at once; only 4 and 3 exist among the tags, giving "drame" and
            // "espace".
            Assert.Equal(new[] { "drame", "espace" }, tags.GetElements(new List<int> { 5, 4, 3 }));
            Assert.True(tags.HasElements(4));
            // Degree 5 exists only among the categories, not the tags.
            Assert.False(tags.HasElements(5));
        }

        [Fact]
        public void LikedElementsAskAgainRules()
        {
            var tags = new ElementsSystemLiked();
            Assert.False(tags.AreadyAsked());
            // "end" counts as asked, yet it blocks asking again.
            tags.LastAskedElement = "end";
            Assert.True(tags.AreadyAsked());
            Assert.False(tags.CanAskIt());
            tags.LastAskedElement = "drame";
            tags.UpdateDate = DateTime.Now.AddDays(-3).AddHours(-23);
            // Another element last updated just under four days ago may be asked, but is not yet
            // re-pushed.
            Assert.True(tags.CanAskIt());
            Assert.False(tags.ToRePushAsk());
            tags.UpdateDate = DateTime.Now.AddDays(-4).AddHours(-1);
            // Just over four days triggers the re-push, so the limit lies between 3 days 23 hours
            // and 4 days 1 hour.
            Assert.True(tags.ToRePushAsk());
        }

        [Fact]
        public void LikedMovies()
        {
            var user = new UserConversations();
            Assert.False(user.HasMovies());
            // An empty user gives an empty string, not null.
            Assert.Equal(string.Empty, user.GetLastMovieLink());
            user.Movies.Elements.Add(Liked("a", ElementLikedMovieType.MustToSee.ToString(), 2));
            user.Movies.Elements.Add(Liked("b", ElementLikedMovieType.AlreadySeenAndMyFavorite.ToString(), 5));
            user.Movies.Elements.Add(Liked("c", ElementLikedMovieType.NotInterested.ToString(), 4));
            user.Movies.Elements.Add(Liked("d", ElementLikedMovieType.NotInterested.ToString(), 1));

            Assert.True(user.HasMovies());
            // The last link is the one added most recently.
            Assert.Equal("d", user.GetLastMovieLink());
            Assert.True(user.AreadySuggested("b"));
            // Link matching is case-sensitive.
            Assert.False(user.AreadySuggested("B"));
            Assert.Equal(new[] { "c", "d" }, user.GetMovies(ElementLikedMovieType.NotInterested).Select(a => a.GetLink()));
            Assert.Equal(4, user.GetMovies().Count);

            var movies = user.Movies;
            // Degrees 5 and 4 are kept and 2 and 1 dropped, so the argument acts as a minimum
            // degree.
            Assert.Equal(new[] { "b", "c" }, movies.GetLinks(4));
            Assert.Equal(4, movies.GetLinks().Count);
            Assert.True(movies.HasLastElements(2, ElementLikedMovieType.NotInterested));
            // The third-last element is the favourite "b", so three NotInterested in a row fails.
            Assert.False(movies.HasLastElements(3, ElementLikedMovieType.NotInterested));
            Assert.Equal(new[] { "b" }, movies.GetFavoritesMovies().Select(a => a.GetLink()));
            Assert.Equal(new[] { "a" }, movies.GetMoviesToWatch().Select(a => a.GetLink()));
            movies.Elements.Add(Liked("a"));
            // A new object with the same link removes both "a" entries, so removal goes by link,
            // not by reference.
            movies.RemoveElement(Liked("a"));
            Assert.DoesNotContain(movies.Elements, a => a.GetLink() == "a");
        }

        [Fact]
        public void FavouritesMoviesQuestionIsAskedFourTimes()
        {
            var movies = new MoviesSystemLiked();
            Assert.False(movies.ToRePushAsk());
            // Three questions mark it as asked and due for a re-push.
            for (var i = 0; i < 3; i++) movies.IncreaseFavoritesMoviesQuestionCount();
            Assert.True(movies.FavoritesMoviesQuestionAreadyAsked());
            Assert.True(movies.ToRePushAsk());
            // The fourth question closes it, and no re-push follows.
            movies.IncreaseFavoritesMoviesQuestionCount();
            Assert.True(movies.FavoritesMoviesQuestionIsClosed());
            Assert.False(movies.ToRePushAsk());
        }

        [Fact]
        public void EmailAndName()
        {
            var user = new UserConversations { Email = new EmailEntity { Email = "marie.curie@exemple.fr" } };
            // An address alone is not enough; it must also be activated.
            Assert.False(user.EmailIsSetup());
            // Without a name, the part of the address before '@' is used.
            Assert.Equal("marie.curie", user.GetName());
            user.Email.EmailIsActivated = true;
            Assert.True(user.EmailIsSetup());
            user.Name = "Marie";
            Assert.Equal("Marie", user.GetName());
            // A null Email gives an empty name instead of failing.
            Assert.Equal(string.Empty, new UserConversations { Email = null }.GetName());
        }

        [Fact]
        public void ChannelsKeepTheTenNewestConversations()
        {
            var user = new UserConversations("fb-1", ProviderConversationType.Facebook, "Jean");
            Assert.Equal("fb-1", user.GetSenderId());
            Assert.Equal(ProviderConversationType.Facebook, user.GetSenderType());
            for (var i = 0; i < 12; i++)
                user.AddConversation(ProviderConversationType.Facebook, new Conversation { Message = "m" + i, CreatedDate = DateTime.Now.AddMinutes(i) });

            var conversations = user.GetConversations(ProviderConversationType.Facebook);
            // Only the ten newest are kept, newest first; m0 and m1 are dropped.
            Assert.Equal(10, conversations.Count);
            Assert.Equal("m11", conversations.First().Message);
            Assert.DoesNotContain(conversations, a => a.Message == "m0" || a.Message == "m1");
            // A channel with no conversations returns null, not an empty list.
            Assert.Null(user.GetConversations(ProviderConversationType.None));

            var emulator = new UserConversations("em-1", ProviderConversationType.MicrosoftEmulator, "Jean");
            Assert.Equal("em-1", emulator.GetSenderId());
            Assert.Equal(ProviderConversationType.MicrosoftEmulator, emulator.GetSenderType());
            // A user built without arguments reports Skype as its sender type.
            Assert.Equal(ProviderConversationType.Skype, new UserConversations().GetSenderType());
        }

        [Fact]
        public void AskedAddressIsRecentForThirtyMinutes()
        {
            var user = new UserConversations();
            Assert.False(user.AskedAddress());
            user.UserLocation = new UserLocation { Date = DateTime.Now.AddMinutes(-29) };
            // 29 minutes is inside the 30-minute window and 31 is outside it.
            Assert.True(user.AskedAddress());
            user.UserLocation.Date = DateTime.Now.AddMinutes(-31);
            Assert.False(user.AskedAddress());
        }

        [Fact]
        public void SetupAsParentLinksTheLikedLists()
        {
            var user = new UserConversations();
            // Points the three liked lists back at their owner; UnSetUpAsParent clears them again.
            user.SetupAsParent();
            Assert.Same(user, user.Movies.Parent);
            Assert.Same(user, user.CategoriesLikedForMovies.Parent);
            Assert.Same(user, user.TagsLikedForMovies.Parent);

            user.UnSetUpAsParent();
            Assert.Null(user.Movies.Parent);
            Assert.Null(user.CategoriesLikedForMovies.Parent);
            Assert.Null(user.TagsLikedForMovies.Parent);
        }

        [Fact]
        public void NavigateSessionKeepsOneEntryPerLevel()
        {
            var session = new UserConversations().NavigateSession;
            session.Add(1, "films");
            session.Add(2, "drames");
            session.Add(3, "2020");
            // Adding at level 2 again replaces "drames" and drops the deeper level 3 entry.
            session.Add(2, "comédies");

            Assert.Equal("films", session.GetQuery(1));
            Assert.Equal("comédies", session.GetQuery(2));
            // A level with no entry gives an empty string.
            Assert.Equal(string.Empty, session.GetQuery(3));
            session.Clean();
            Assert.Empty(session.Items);
        }

        [Fact]
        public void FavouritesMoviesSubscription()
        {
            var subscription = new UserConversations().Subscription.FavoritesMovies;
            subscription.AddSubscriber("a@exemple.fr");
            // The duplicate subscriber is ignored, so only one remains.
            subscription.AddSubscriber("a@exemple.fr");
            subscription.AddSubscriptions("b@exemple.fr");
            Assert.Single(subscription.Subscribers);
            Assert.True(subscription.AreadySubscribe("a@exemple.fr"));
            Assert.True(subscription.AreadySubscription("b@exemple.fr"));
            subscription.RemoveSubscriber("a@exemple.fr");
            subscription.RemoveSubscriptions("b@exemple.fr");
            Assert.False(subscription.AreadySubscribe("a@exemple.fr"));
            Assert.False(subscription.AreadySubscription("b@exemple.fr"));
            // With the list set to null, the lookup returns false and leaves a non-null list
            // behind.
            subscription.Subscribers = null;
            Assert.False(subscription.AreadySubscribe("a@exemple.fr"));
            Assert.NotNull(subscription.Subscribers);
        }
    }
}
