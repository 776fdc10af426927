/*
 * Tests UserNewsFactory, which takes a list of news, a user's liked movies, persons and tags, and
 * optional films. It ranks the news by how they match the user and writes a summary text. The User
 * helper gives two movies seen and liked, one movie to see, a liked person and a liked tag. The
 * tests check the wording and order of the text, the levels and order of the news, the default
 * sentence when nothing matches, and that a movie named twice is mentioned once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using Common.SharedObject.User;
using Evrifen;
using Xunit;

namespace CineBot.Tests
{
    public class NewsTests
    {
        private static News News(string link, string title, double ageInHours, string content = null)
        {
            // The date is now minus the given hours, so ages such as 30 or 48 hours give news more
            // than a day old.
            return new News { Link = link, Title = title, Content = content, Date = DateTime.Now.AddHours(-ageInHours) };
        }

        private static UserConversations User()
        {
            var user = new UserConversations();
            user.Movies.Elements.Add(new MovieLiked { Movie = new FilmBase { Name = "Titanic", Link = "titanic" }, Degree = 5, Pattern = ElementLikedMovieType.AlreadySeenAndLiked.ToString() });
            user.Movies.Elements.Add(new MovieLiked { Movie = new FilmBase { Name = "Avatar", Link = "avatar" }, Degree = 4, Pattern = ElementLikedMovieType.AlreadySeenAndLiked.ToString() });
            // The must-see movie is expected to earn no mention: the news about it stays unmarked.
            user.Movies.Elements.Add(new MovieLiked { Movie = new FilmBase { Name = "Alien", Link = "alien" }, Degree = 5, Pattern = ElementLikedMovieType.MustToSee.ToString() });
            user.Persons.Elements.Add(new PersonLiked { FullName = "Agnès Varda", Degree = 5 });
            user.TagsLikedForMovies.Elements.Add(new ElementLiked { Name = "science-fiction", Degree = 5 });
            return user;
        }

        [Fact]
        public void SummaryForAUser()
        {
            var news = new List<News>
            {
                News("old", "Titanic ressort en salle", 30),
                News("n1", "Le retour de Titanic", 1),
                News("n2", "Rien à voir", 2),
                News("n3", "Suite d'AVATAR annoncée", 3),
                News("n4", "Un festival", 4, "Hommage à Leonardo DiCaprio"),
                News("n5", "La science-fiction en 2030", 5),
                News("n6", "Agnès Varda à l'honneur", 6),
                News("n7", "Alien revient", 7)
            };
            var film = new Cinema { Name = "Inception", Link = "inception" };
            film.Actors.Add(new Actor { FullName = "Leonardo DiCaprio" });

            // The film list lets a news item naming an actor be tied to a film that actor played
            // in.
            var factory = new UserNewsFactory(news, User(), new List<Cinema> { film });
            factory.Compute();

            Assert.EndsWith("on parle de 'Titanic'. On parle aussi de 'Avatar'. " +
                            "On parle également de 'Leonardo DiCaprio' qui a joué dans le film Inception. " +
                            "On évoque le thème de 'science-fiction' (un de vos thèmes favoris). \n Et d'autres news qui peuvent vous intéresser.",
                factory.Text);
            Assert.Contains(new[] { "Aujourd'hui dans l'actu, ", "Dans les news d'aujourd'hui, ", "Dans les top d'aujourd'hui, " }, factory.Text.StartsWith);
            // The test expects the five matched recent news first, then the Titanic news that is
            // more than a day old, then the two unmatched news.
            Assert.Equal(new[] { "n1", "n3", "n4", "n5", "n6", "old", "n2", "n7" }, factory.UserNews.Select(a => a.News.Link));
            // The expected levels are 4 and 4 for the two liked movies, then 3 for the actor, 2
            // for the tag and 1 for the person.
            Assert.Equal(new[] { 4, 4, 3, 2, 1 }, factory.UserNews.Take(5).Select(a => a.Level));
            Assert.False(factory.UserNews.Last().Marked);

            // The intro is picked at random: twelve more summaries meet each intro.
            Assert.All(Enumerable.Range(0, 12), _ =>
            {
                // Without a film list, the factory is still expected to compute a summary.
                var again = new UserNewsFactory(news, User());
                again.Compute();
                // Whichever intro is drawn, the text must not start with a blank.
                Assert.False(char.IsWhiteSpace(again.Text[0]));
            });
        }

        [Fact]
        public void DefaultSentenceWhenNothingMatches()
        {
            // The only news naming a liked movie is two days old, so no sentence is built and the
            // default text is used. The news keep their given order.
            var factory = new UserNewsFactory(new List<News> { News("n1", "Rien à voir", 1), News("old", "Titanic", 48) }, User());
            factory.Compute();

            Assert.Equal("Voici quelques news qui vont vous intéresser!", factory.Text);
            Assert.Equal(new[] { "n1", "old" }, factory.UserNews.Select(a => a.News.Link));
        }

        [Fact]
        public void SentenceNamingTwiceTheSameMovieIsNotRepeated()
        {
            var factory = new UserNewsFactory(new List<News> { News("n1", "Titanic", 1), News("n2", "Titanic encore", 2) }, User());
            factory.Compute();

            // Splitting on the title and dropping the first piece leaves a single piece, so the
            // title appears exactly once in the text.
            Assert.Single(factory.Text.Split("Titanic")[1..]);
            // The second news about the same movie is expected to stay unmarked.
            Assert.False(factory.UserNews[1].Marked);
        }
    }
}
