/*
 * Tests two builders. FavoritesActorsFactory picks a user's favourite actors from the roles rated
 * in liked movies. CriticsFromCommentsFactory groups commentators' critics on one movie by
 * opinion. The helpers build roles and liked movies whose link doubles as their name, so the
 * assertions compare links. The first test also checks that UserConversations returns the same
 * actors through its own methods.
 */
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using Common.SharedObject.User;
using Common.Suggestion.Movie;
using Xunit;

namespace CineBot.Tests
{
    public class ActorsAndCriticsTests
    {
        private static RoleLiked Role(string person, NoteOptionsChoiceType pattern)
        {
            // Each person's link is derived from the name, so repeated roles for one name share a
            // link.
            return new RoleLiked { Person = new Actor { FullName = person, Link = "/" + person }, Pattern = pattern.ToString() };
        }

        private static MovieLiked Movie(string link, params RoleLiked[] roles)
        {
            var movie = new MovieLiked { Movie = new FilmBase { Link = link, Name = link } };
            movie.Roles.AddRange(roles);
            return movie;
        }

        [Fact]
        public void FavouriteActorsFromLikedMovies()
        {
            var excellent = NoteOptionsChoiceType.Excellent;
            // The ratings are set to split the outcomes. The test expects only the Monumental
            // actor, who is in both movies, and the actor with four Excellent roles in one movie.
            // The actor with three Excellent roles here and one more in the second movie is left
            // out, and so is the single ItGoes role.
            var first = Movie("m1", Role("Isabelle Huppert", NoteOptionsChoiceType.Monumental),
                Role("Jean Gabin", excellent), Role("Jean Gabin", excellent), Role("Jean Gabin", excellent), Role("Jean Gabin", excellent),
                Role("Louis Jouvet", excellent), Role("Louis Jouvet", excellent), Role("Louis Jouvet", excellent),
                Role("Arletty", NoteOptionsChoiceType.ItGoes));
            var second = Movie("m2", Role("Isabelle Huppert", NoteOptionsChoiceType.Monumental), Role("Louis Jouvet", excellent));

            // The third movie has no roles; it checks that an empty role list adds nothing.
            var factory = new FavoritesActorsFactory(new List<IMovieLikable> { first, second, Movie("m3") });
            factory.Build();

            var actors = factory.OutPutRoles.ToList();
            Assert.Equal(new[] { "Isabelle Huppert", "Jean Gabin" }, actors.Select(a => a.Actor.FullName));
            // The favourite actor's movies keep the input order, with one entry per movie.
            Assert.Equal(new[] { "m1", "m2" }, actors[0].Movies.Select(a => a.Movie.Link));
            // The four repeated roles are expected to collapse into one movie entry that carries
            // the Excellent appreciation.
            Assert.Equal(NoteOptionsChoiceType.Excellent, actors[1].Movies.Single().Appreciation);

            var user = new UserConversations();
            user.Movies.Elements.AddRange(new[] { first, second });
            Assert.Equal(new[] { "Isabelle Huppert", "Jean Gabin" }, user.GetFavoritesActors().Select(a => a.Actor.FullName));
            // With a movie given, the expected result is one actor whose movie list holds only
            // that movie.
            Assert.Equal(new[] { "m2" }, user.GetFavoritesActorsWithMovies(second).Single().Movies.Select(a => a.Movie.Link));
        }

        [Fact]
        public void OpinionGroupsOnAMovie()
        {
            // Three commentators have critics on m1 (two Excellent, one JustGood) and one has no
            // critics. The Bad critic on m2 must not affect the m1 results.
            var commentators = new List<Commentator>
            {
                new Commentator { Critics = new List<EntityCritics>
                {
                    new EntityCritics { MovieLink = "m1", Opinion = MovieOpinionEnum.Excellent, Sentences = { "Un chef-d'oeuvre", "Sublime" } },
                    new EntityCritics { MovieLink = "m2", Opinion = MovieOpinionEnum.Bad, Sentences = { "Raté" } }
                } },
                new Commentator { Critics = new List<EntityCritics>
                {
                    new EntityCritics { MovieLink = "m1", Opinion = MovieOpinionEnum.Excellent, Sentences = { "un CHEF-D'OEUVRE" } }
                } },
                new Commentator { Critics = new List<EntityCritics>
                {
                    new EntityCritics { MovieLink = "m1", Opinion = MovieOpinionEnum.JustGood, Sentences = { "Pas mal" } }
                } },
                new Commentator { Critics = new List<EntityCritics>() }
            };

            var factory = new CriticsFromCommentsFactory(commentators, "m1");
            // IsReady stays false until SetUpCritics has run.
            Assert.False(factory.CriticsFromComments.IsReady());
            factory.SetUpCritics();

            var critics = factory.CriticsFromComments;
            Assert.True(critics.IsReady());
            // No commentator gave a Bad opinion on m1, so that group stays null.
            Assert.Null(critics.BadOpinionsOnMovie);
            Assert.Equal(MovieOpinionEnum.Excellent, critics.ExcellentOpinionsOnMovie.Type);
            // Sentences are counted without regard to case, with the most frequent first. The two
            // spellings of the first sentence count as one entry with a count of 2, under its
            // first spelling.
            Assert.Equal(new[] { ("Un chef-d'oeuvre", 2), ("Sublime", 1) },
                critics.ExcellentOpinionsOnMovie.Items.Select(a => (a.Sentence, a.NumberOfPerson)));
            // The expected 75 and 25 match the sentence counts on m1: three Excellent sentences
            // and one JustGood sentence, out of four.
            Assert.Equal(75, critics.ExcellentOpinionsOnMovie.Poucentage);
            Assert.Equal(25, critics.JustGoodOpinionsOnMovie.Poucentage);

            // Setting any one opinion group is enough for IsReady.
            Assert.True(new CriticsFromComments { BadOpinionsOnMovie = new OpinionsOnMovie() }.IsReady());
        }
    }
}
