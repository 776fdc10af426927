/*
 * Runs search, name finding and user-conversation storage against the shared MongoContext store
 * and its in-memory entity caches. Each test adds its own records under names or ids made unique
 * with a Guid, so it can assert exact results on a shared, non-empty database. After writing films
 * or persons, a test calls Update on the matching cache before searching. The user tests follow
 * one sender id from the first message through email activation and location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.CineData;
using Common.Search;
using Common.SharedObject;
using Common.SharedObject.User;
using Xunit;

namespace CineBot.Tests
{
    public class SearchAndUsersStoreTests
    {
        /// <summary>
        /// Appends the first ten characters of a dash-free Guid after a space, keeping names
        /// distinct per run while they stay multi-word text.
        /// </summary>
        private static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 10);

        [Fact]
        public void SearchFindsFilmsThenPeople()
        {
            var name = Unique("Jour de fête");
            var film = new Cinema { Link = "/" + name, Name = name, ExtraNames = { name } };
            MongoContext.Instance.CinemaFactory.Add(film);
            var person = new Person { Link = "/" + name + "/p", FullName = name };
            MongoContext.Instance.PersonFactory.AddPerson(person);
            CinemaEntitiesCache.Instance.Update();
            PersonBaseEntitiesCache.Instance.Update();

            // The query is upper-cased, so matching must ignore case. Both the film and the person
            // share the name, and the film is expected first.
            var searcher = new Searcher(name.ToUpper());
            searcher.Search();
            var results = searcher.GetResults();
            Assert.Equal(2, results.Count);
            Assert.Equal(film.Link, Assert.IsType<Cinema>(results[0]).Link);
            Assert.Equal(person.Link, Assert.IsType<PersonBase>(results[1]).Link);

            // With the last two characters dropped, the film is still found but the person is not,
            // so person matching here needs the whole name.
            var partial = new Searcher(name.Substring(0, name.Length - 2));
            partial.Search();
            Assert.IsType<Cinema>(Assert.Single(partial.GetResults()));
        }

        [Fact]
        public void PersonsFoundInAText()
        {
            var actress = Unique("Jeanne Moreau");
            var director = Unique("François Truffaut");
            MongoContext.Instance.PersonFactory.AddPerson(new Person { Link = "/" + actress, FullName = actress });
            MongoContext.Instance.PersonFactory.AddPerson(new Person { Link = "/" + director, FullName = director });
            PersonBaseEntitiesCache.Instance.Update();

            // The actress's name appears lower-cased inside a sentence. Only she is found; the
            // director, whose name is not in the text, is not.
            var finder = new PersonFinderFromText($"J'ai adoré {actress.ToLower()} dans Jules et Jim");
            finder.Find();
            Assert.Equal(new[] { "/" + actress }, finder.Persons.Select(a => a.Link));
        }

        private static Conversation Message(string text, string userName, int minutes)
        {
            // The minutes offset sets the creation time, which later ordering checks depend on.
            return new Conversation { Message = text, CreatedDate = DateTime.Now.AddMinutes(minutes), UserInfo = new UserInfo { UserName = userName } };
        }

        [Fact]
        public void FirstMessageCreatesTheUser()
        {
            var factory = MongoContext.Instance.UserConversationFactory;
            var sender = Guid.NewGuid().ToString();
            // A sender with no history gives null, not an empty list.
            Assert.Null(factory.GetPreviousConversations(sender, ProviderConversationType.Facebook, 5));

            factory.AddUserConversation(sender, ProviderConversationType.Facebook, Message("Bonjour", "Jean", 0));
            factory.AddUserConversation(sender, ProviderConversationType.Facebook, Message("Un film ?", "Jean Dupont", 1));
            factory.AddUserConversation(sender, ProviderConversationType.Facebook, Message("Merci", "Jean Dupont", 2));

            var user = factory.GetUserWithConversations(sender, ProviderConversationType.Facebook);
            // Three messages from one sender create a single user, and Name ends up as the later
            // user name rather than the first one.
            Assert.Equal("Jean Dupont", user.Name);
            // Previous conversations come newest first, limited to the count asked, here 2 of 3.
            Assert.Equal(new[] { "Merci", "Un film ?" }, factory.GetPreviousConversations(sender, ProviderConversationType.Facebook, 2).Select(a => a.Message));
            // Users are keyed by provider as well, so the same sender on Skype is not found.
            Assert.Null(factory.GetUserWithConversations(sender, ProviderConversationType.Skype));
            Assert.Single(factory.GetItems(), a => a.FacebookConversations?.SenderId == sender);

            factory.SetLocation(sender, ProviderConversationType.Facebook, new UserLocation { Date = DateTime.Now, Location = new Location { Lat = 48.85, Lng = 2.35 } });
            // A location written through SetLocation is read back on the user.
            Assert.Equal(48.85, factory.GetUserWithConversations(sender, ProviderConversationType.Facebook).UserLocation.Location.Lat);
        }

        [Fact]
        public void UsersByEmailAndAsContacts()
        {
            var factory = MongoContext.Instance.UserConversationFactory;
            var senders = new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            var emails = senders.Select(a => a + "@exemple.fr").ToArray();
            for (var i = 0; i < 2; i++)
            {
                factory.AddUserConversation(senders[i], ProviderConversationType.Skype, Message("Salut", "Marie", 0));
                var created = factory.GetUserWithConversations(senders[i], ProviderConversationType.Skype);
                created.Email = new EmailEntity { Email = emails[i], EmailIsSent = true };
                // The new email is persisted only through UpdateUserWithConversations. EmailIsSent
                // being true does not yet count as set up.
                factory.UpdateUserWithConversations(created);
            }

            Assert.True(factory.UserExistByEmail(emails[0]));
            // Email lookup is case-sensitive.
            Assert.False(factory.UserExistByEmail(emails[0].ToUpper()));
            var user = factory.GetUserByEmail(emails[0]);
            Assert.Equal(senders[0], user.SkypeConversations.SenderId);
            Assert.False(user.EmailIsSetup());
            factory.ActivateEmail(user.Id);
            // Activating an id that matches no user is expected to pass without throwing.
            factory.ActivateEmail("000000000000000000000000");
            Assert.True(factory.GetUserByEmail(emails[0]).EmailIsSetup());

            var both = factory.GetUsersByEmails(emails.ToList());
            Assert.Equal(2, both.Count);
            // Contact lookup returns only the ids that exist and skips the unknown one.
            Assert.Equal(new[] { user.Id }, factory.GetUsersAsContact(new List<string> { user.Id, "000000000000000000000000" }).Select(a => a.Id));
        }

        [Fact]
        public void NewUserWithoutLikedTagsGetsSuggestions()
        {
            // The two recent films differ only by Photo. A new user with no liked tags must get
            // the film with the photo and never the one without.
            var withPhoto = new Cinema { Link = "/" + Unique("suggestion"), Name = "Playtime", Photo = "playtime.jpg", ReleaseDate = DateTime.Now.AddMonths(-1) };
            var withoutPhoto = new Cinema { Link = "/" + Unique("suggestion"), Name = "Mon oncle", ReleaseDate = DateTime.Now.AddMonths(-1) };
            MongoContext.Instance.CinemaFactory.Add(withPhoto);
            MongoContext.Instance.CinemaFactory.Add(withoutPhoto);
            CinemaEntitiesCache.Instance.Update();
            var sender = Guid.NewGuid().ToString();
            var factory = MongoContext.Instance.UserConversationFactory;
            factory.AddUserConversation(sender, ProviderConversationType.Facebook, Message("Bonjour", "Paul", 0));
            var user = factory.GetUserWithConversations(sender, ProviderConversationType.Facebook);

            var links = MongoContext.Instance.CinemaFactory.GetSuggestedMovies(user, DateTime.MinValue, DateTime.MinValue, null, null).Select(a => a.Link).ToList();
            Assert.Contains(withPhoto.Link, links);
            Assert.DoesNotContain(withoutPhoto.Link, links);
        }
    }
}
