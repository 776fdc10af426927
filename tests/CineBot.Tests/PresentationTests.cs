/*
 * Checks the text and decision helpers on the shared film, person, news, trailer, user-note and
 * category objects, with no store or browser. The checks cover presentation strings, projection
 * windows by release date, award filtering, tag phrasing, image fallbacks, note averaging,
 * ordering and equality. Each test builds its objects in memory, mostly from the Film helper, and
 * asserts exact strings. Any change to separators, spacing or quoting in those helpers therefore
 * fails here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using Common.SharedObject.Category;
using Common.SharedObject.User;
using Evrifen.Dialog;
using Xunit;

namespace CineBot.Tests
{
    public class PresentationTests
    {
        /// <summary>
        /// Builds a film released 20 days ago with a 3.5 spectator note, one director, two linked
        /// actors with roles, one category and one gallery photo, but no promotional Photo. The
        /// tests below depend on each of these values.
        /// </summary>
        private static Cinema Film()
        {
            var film = new Cinema { Name = "Le Mépris", Link = "/mepris", SpectatorNote = 3.5, ReleaseDate = DateTime.Now.AddDays(-20) };
            film.Directors.Add(new Director { FullName = "Jean-Luc Godard" });
            film.Actors.Add(new Actor { FullName = "Brigitte Bardot", Link = "/bardot", Role = "Camille" });
            film.Actors.Add(new Actor { FullName = "Michel Piccoli", Link = "/piccoli", Role = "Paul" });
            film.Categories.Add(new CategoryBase { Name = "Drame" });
            film.Photos.Add(new Photo { Image = "galerie.jpg" });
            return film;
        }

        [Fact]
        public void PresentingAFilm()
        {
            var film = Film();
            // Fixes the exact layout: note line, genre line with two trailing spaces, director
            // line, then the actors joined by " ; ".
            Assert.Equal("AlloCiné : 3,5/5 \nGenre : Drame  \nFilm de Jean-Luc Godard \nAvec Brigitte Bardot ; Michel Piccoli",
                film.GetMovieDefaultPresentation());
            // With no external notes yet, the note sentence is empty rather than null.
            Assert.Equal(string.Empty, film.GetNoteSentence());

            film.ExternalNotes.Add(new ExternalNote { Site = "Presse", Note = "4" });
            film.ExternalNotes.Add(new ExternalNote { Site = "AlloCiné", Note = "3,5" });
            // Once external notes exist, the default presentation holds only those notes, one
            // "Site : Note" line each in insertion order. The presentation sentence then opens
            // with a space and newline before the genre line.
            Assert.Equal("Presse : 4\nAlloCiné : 3,5\n", film.GetMovieDefaultPresentation());
            Assert.StartsWith(" \nGenre : Drame", film.GetMoviePresentationSentence());

            // Without a promotional Photo, GetImage falls back to the gallery photo, and
            // HasPromotionalPhoto stays false until Photo is set.
            Assert.Equal("galerie.jpg", film.GetImage());
            Assert.False(film.HasPromotionalPhoto());
            film.Photo = "affiche.jpg";
            Assert.Equal("affiche.jpg", film.GetPromotionalPhoto());
            Assert.True(film.HasPromotionalPhoto());
            // A fresh Cinema yields an empty string, not null.
            Assert.Equal(string.Empty, new Cinema().GetPromotionalPhoto());
        }

        [Fact]
        public void FilmProjectionNoteAndCast()
        {
            var film = Film();
            // At 20 days after release all three checks hold. The dates below mark the bounds the
            // test expects: 50 days fails IsActuallyProjected, three months fails AlwaysProjected,
            // and 2 days fails AreadyProjected.
            Assert.True(film.AreadyProjected() && film.AlwaysProjected() && film.IsActuallyProjected());
            film.ReleaseDate = DateTime.Now.AddDays(-50);
            Assert.False(film.IsActuallyProjected());
            film.ReleaseDate = DateTime.Now.AddMonths(-3);
            Assert.False(film.AlwaysProjected());
            film.ReleaseDate = DateTime.Now.AddDays(-2);
            Assert.False(film.AreadyProjected());

            // The 3.5 note passes a minimum of 3 but not of 4.
            Assert.True(film.HasMinSpectatorNote(3));
            Assert.False(film.HasMinSpectatorNote(4));
            // HasActor compares actor links, so a link that no actor carries gives false.
            Assert.True(film.HasActor("/piccoli"));
            Assert.False(film.HasActor("/godard"));
            // GetRoles keeps cast order and pairs each actor with its role.
            Assert.Equal(new[] { ("Brigitte Bardot", "Camille"), ("Michel Piccoli", "Paul") }, film.GetRoles().Select(a => (a.Actor.FullName, a.Role)));
            Assert.Equal("/mepris", film.Movie.Link);
        }

        [Fact]
        public void FilmAwardsTagsAndCategories()
        {
            var film = Film();
            var award = new AwardForFilm { Name = "César" };
            award.Items.Add(new AwardForFilmItem { Status = AwardType.won, Value = "Meilleur film" });
            award.Items.Add(new AwardForFilmItem { Status = AwardType.appointed, Value = "Meilleure actrice" });
            film.Awards.Add(award);
            // This award has no name and one appointed item. Filtering by appointed therefore
            // returns both awards, while filtering by won returns the first award carrying only
            // its won item, so the items are filtered as well as the awards.
            film.Awards.Add(new AwardForFilm { Items = { new AwardForFilmItem { Status = AwardType.appointed } } });

            Assert.Equal("Meilleur film", film.GetAward(AwardType.won).Single().Items.Single().Value);
            Assert.Equal(2, film.GetAward(AwardType.appointed).Count);

            // Null, not an empty string, when the film has no tags.
            Assert.Null(film.GetTagChainNames());
            film.Tags.AddRange(new[] { "mer", "amour", "cinéma" });
            // Worked example: three tags give "'mer', 'amour' et cinéma". Every tag except the
            // last is single-quoted and comma-separated, and the last follows " et " without
            // quotes; two and four tags follow the same pattern.
            Assert.Equal("'mer', 'amour' et cinéma", film.GetTagChainNames());
            Assert.Equal("'polar' et neige", new Cinema { Tags = { "polar", "neige" } }.GetTagChainNames());
            Assert.Equal("'vengeance', 'huis clos', 'hiver' et famille", new Cinema { Tags = { "vengeance", "huis clos", "hiver", "famille" } }.GetTagChainNames());
            Assert.Equal(new[] { "Drame" }, film.GetCategories());
            // A film without categories gives an empty sequence.
            Assert.Empty(new Cinema().GetCategories());
        }

        [Fact]
        public void PeopleNewsTrailersAndProjectedMovies()
        {
            var person = new Person { Name = "Tom &amp; Jerry" };
            // GetName decodes HTML entities, so "&amp;" becomes "&". With no photos at all, the
            // image is an empty string.
            Assert.Equal("Tom & Jerry", person.GetName());
            Assert.Equal(string.Empty, person.GetImage());
            person.PromotionalPhotos.Add(new Photo { Image = "promo.jpg" });
            person.PromotionalPhotos.Add(new Photo { Image = "promo.jpg", Width = 640 });
            // The second photo repeats the same Image with a width, yet the collection ends with a
            // single entry.
            Assert.Single(person.PromotionalPhotos);
            Assert.Equal("promo.jpg", person.GetImage());
            person.Photo = "portrait.jpg";
            // Photo takes precedence over the promotional photos, which in turn replace the empty
            // default.
            Assert.Equal("portrait.jpg", person.GetImage());

            var news = new News { Link = "/n", Title = "Titre", Content = "Contenu" };
            // Link, title and content are not enough: news validates only once it has an image,
            // and until then GetImage returns a fixed placeholder picture.
            Assert.False(news.IsValidated());
            Assert.Equal("http://bot.service.example/Images/no-photo.png", news.GetImage());
            news.Images.Add("image.jpg");
            Assert.True(news.IsValidated());
            Assert.Equal("image.jpg", news.GetImage());

            // A trailer built with link, title, date and image validates and carries the link on
            // Video; the parameterless one does not validate.
            var trailer = new Trailer("/t", "Bande-annonce", DateTime.Now, "t.jpg");
            Assert.True(trailer.IsValidated());
            Assert.Equal("/t", trailer.Video.Link);
            Assert.False(new Trailer().IsValidated());

            Assert.False(new ProjectedMovie().IsValidated());
            // A projected movie validates only with a link and a type other than None.
            Assert.False(new ProjectedMovie("/m", MovieProjectedType.None).IsValidated());
            Assert.True(new ProjectedMovie("/m", MovieProjectedType.ThisWeek).IsValidated());
        }

        [Fact]
        public void LikedMovieNotes()
        {
            var liked = new MovieLiked { Movie = new FilmBase { Link = "/m" } };
            Assert.False(liked.IsVoted());
            Assert.False(liked.HasLocalNote());
            Assert.Equal(string.Empty, liked.GetYourNotePresentation());
            liked.LocalCritics.Elements.Add(new MovieItemLiked { Type = EvaluateElementType.Scenario, Degree = 5 });
            // A Scenario grade alone does not count as a vote; IsVoted turns true once a General
            // element is present.
            Assert.False(liked.IsVoted());
            liked.LocalCritics.Elements.Add(new MovieItemLiked { Type = EvaluateElementType.General, Degree = 3 });
            Assert.True(liked.IsVoted());
            // Worked example: degrees 5 and 3 average to 4, shown as "Votre note : 4/5". The pack
            // with 4 and 3 gives 3.5, so the global note is not rounded.
            Assert.Equal("Votre note : 4/5", liked.GetYourNotePresentation());
            Assert.Equal(3.5, new MovieLikedEvaluatePack { Elements = { new MovieItemLiked { Degree = 4 }, new MovieItemLiked { Degree = 3 } } }.GetGlobalNote());
            liked.Archive();
            // Archive stores the enum name as text in Pattern.
            Assert.Equal(ElementLikedMovieType.Archived.ToString(), liked.Pattern);

            var pack = new EvaluatePack();
            // Both an empty pack and a pack whose only element has no items give 0.
            Assert.Equal(0, pack.GetGlobalNote());
            pack.EvaluateElements.Add(new EvaluateElement());
            Assert.Equal(0, pack.GetGlobalNote());
            pack.EvaluateElements.Add(new EvaluateElement { Items = { new EvaluateItem { Note = 4 }, new EvaluateItem { Note = 2 } } });
            pack.EvaluateElements.Add(new EvaluateElement { Items = { new EvaluateItem { Note = 3 } } });
            // Worked example: items 4, 2 and 3 lead to 3, whether averaged per element (3 and 3)
            // or over all items. Either way, the itemless element is not counted as a zero.
            Assert.Equal(3, pack.GetGlobalNote());
        }

        [Fact]
        public void OrderingEqualityAndText()
        {
            var categories = new List<CategoryBase> { new CategoryBase { Name = "action" }, new CategoryBase { Name = "Zoo" } };
            // "Zoo" sorts before "action", so category comparison puts uppercase letters ahead of
            // lowercase, as an ordinal comparison does.
            categories.Sort();
            Assert.Equal(new[] { "Zoo", "action" }, categories.Select(a => a.Name));
            // Category equality uses the name only and ignores Link.
            Assert.True(new CategoryBase { Name = "Drame" }.Equals(new CategoryBase { Name = "Drame", Link = "/x" }));
            // Comparing a category with a non-category throws a plain Exception.
            Assert.Throws<Exception>(() => categories[0].CompareTo("texte"));
            // An actor and a base person with the same FullName count as one HashSet entry, so
            // equality and hashing follow FullName across subtypes. A first and last name set
            // separately do not equal that full name.
            Assert.Single(new HashSet<PersonBase> { new Actor { FullName = "Jean Gabin", Link = "/a" }, new PersonBase { FullName = "Jean Gabin" } });
            Assert.False(new PersonBase { FirstName = "Jean", LastName = "Gabin" }.Equals(new PersonBase { FullName = "Jean Gabin" }));
            Assert.Equal("/m", ((ISearchedResult)new FilmBase { Link = "/m" }).GetLink());

            var series = new List<Series> { new Series { Name = "b" }, new Series { Name = "A" } };
            series.Sort();
            Assert.Equal("A", series[0].Name);
            // A series compares greater than null, and comparing it with a non-series throws.
            Assert.Equal(1, series[0].CompareTo(null));
            Assert.Throws<Exception>(() => series[0].CompareTo(new Cinema()));

            var season = new Season { Name = "Saison 2" };
            season.Episodes.Add(new Episode());
            // Shows the season name and its episode count, with no singular form.
            Assert.Equal("Saison 2 - 1 episodes", season.ToString());
            Assert.Equal("Drame - 12", new CategoryResum { Name = "Drame", ElementsNumber = 12 }.ToString());

            Assert.Equal("##empty", SystemResponse.Empty);
            Assert.Equal("a|@paragraph@|b", string.Join(TextResponse.ParagraphSeparator, "a", "b"));
        }
    }
}
