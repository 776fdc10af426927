/*
 * Integration tests against the shared MongoContext store and the CinemaEntitiesCache. Parallel
 * runs are turned off for the assembly because every test writes to the same store and refreshes
 * the same cache. Links carry a fresh GUID, and so do the names or categories the queries match
 * on, so earlier runs do not show up in the results. The tests expect direct reads such as
 * GetCinemaByUrl to see writes at once, while GetCinemaByUrls only sees added or deleted films
 * after Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.CineData;
using Common.SharedObject;
using Common.SharedObject.User;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CineBot.Tests
{
    public class FilmsStoreTests
    {
        /// <summary>
        /// The factory is static, so every test shares one factory over the same store.
        /// </summary>
        private static readonly CinemaCollectionFactory Factory = MongoContext.Instance.CinemaFactory;

        /// <summary>
        /// A GUID in N format (32 hex digits, no hyphens) makes each value distinct across runs on
        /// a persistent store.
        /// </summary>
        private static string Unique(string prefix) => prefix + "-" + Guid.NewGuid().ToString("N");

        private static Cinema Film(string name, DateTime release, string category = null, double note = 0, params string[] tags)
        {
            var film = new Cinema { Link = Unique("/film"), Name = name, ReleaseDate = release, SpectatorNote = note };
            // The name also goes into ExtraNames. The name lookups below are expected to match
            // extra names too, as the added extra name in FilmsByNameAndCategory shows.
            film.ExtraNames.Add(name);
            if (category != null) film.Categories.Add(new CategoryBase { Name = category });
            film.Tags.AddRange(tags);
            return film;
        }

        [Fact]
        public void FilmsAreStoredByLinkAndReadThroughTheCache()
        {
            var name = Unique("Les Visiteurs");
            var film = Film(name, new DateTime(1993, 1, 27));
            // Update runs before the add, so the film is certainly absent from the cache at the
            // first cached lookup.
            CinemaEntitiesCache.Instance.Update();
            Factory.Add(film);
            // GetCinemaByUrl is expected to find the new film at once, while GetCinemaByUrls does
            // not until the next Update.
            var id = Factory.GetCinemaByUrl(film.Link).Id;

            Assert.Empty(Factory.GetCinemaByUrls(new List<string> { film.Link }));
            CinemaEntitiesCache.Instance.Update();
            Assert.Single(Factory.GetCinemaByUrls(new List<string> { film.Link }));

            var again = Film(name, new DateTime(1993, 1, 27));
            again.Link = film.Link;
            again.Synopsis = "Un chevalier et son écuyer";
            // Adding a film whose link already exists updates that record: the id stays the same
            // and the new synopsis is stored. The cached read shows the change without another
            // Update.
            Factory.Add(again);
            var stored = Factory.GetCinemaByUrl(film.Link);
            Assert.Equal(id, stored.Id);
            Assert.Equal("Un chevalier et son écuyer", stored.Synopsis);
            Assert.Equal("Un chevalier et son écuyer", Factory.GetCinemaByUrls(new List<string> { film.Link }).Single().Synopsis);
            Assert.Single(Factory.GetCinemasByNames(new List<string> { name }));
        }

        [Fact]
        public void FilmsByNameAndCategory()
        {
            var name = Unique("Astérix");
            var category = Unique("aventure");
            var old = Film(name, new DateTime(1999, 2, 3), category);
            // The recent film's name is uppercased, so the lookups below must ignore case.
            var recent = Film(name.ToUpper(), new DateTime(2002, 1, 30));
            recent.ExtraNames.Add("Mission Cléopâtre " + name);
            Factory.Add(old);
            Factory.Add(recent);
            CinemaEntitiesCache.Instance.Update();

            // Of two films with the same name, the projected lookup is expected to return the
            // later release.
            Assert.Equal(recent.Link, Factory.GetProjectedCinemaByName(name.ToLower()).Link);
            // Substring(3) drops the first three characters. The partial, lowercased name is
            // expected to match both films, newest release first.
            Assert.Equal(new[] { recent.Link, old.Link }, Factory.GetCinemasByName(name.Substring(3).ToLower()).Select(a => a.Link));
            Assert.Equal(new[] { recent.Link }, Factory.GetCinemasByName("cléopâtre " + name).Select(a => a.Link));
            // The category match is expected to ignore case and surrounding spaces.
            Assert.Equal(new[] { old.Link }, Factory.GetCinemaByCategory(new List<string> { " " + category.ToUpper() }).Select(a => a.Link));
            // GetCinemasByNames is expected to match case-sensitively: the lowercased name finds
            // nothing.
            Assert.Empty(Factory.GetCinemasByNames(new List<string> { name.ToLower() }));
        }

        [Fact]
        public void FilterArguments()
        {
            var category = Unique("policier");
            var first = Film("Le Cercle rouge", new DateTime(1970, 10, 20), category, 4.5);
            first.Actors.Add(new Actor { FullName = "Alain Delon" });
            first.Photos.Add(new Photo { Image = "cercle.jpg" });
            var second = Film("Le Samouraï", new DateTime(1967, 10, 25), category, 3.2);
            second.Directors.Add(new Director { FullName = "Jean-Pierre Melville" });
            var third = Film("Classe tous risques", new DateTime(1960, 3, 23), category, 2.1);
            third.Writers.Add(new Writer { FullName = "José Giovanni" });
            // This film has a note of exactly 3 and a tag, so it can test the Equal operator and
            // the tag filter.
            var exact = Film("Le Deuxième Souffle", new DateTime(1966, 11, 2), category, 3, "Super-Héros");
            foreach (var film in new[] { first, second, third, exact }) Factory.Add(film);
            CinemaEntitiesCache.Instance.Update();
            // The uppercase and the trailing space check that the category filter normalizes its
            // input.
            var categories = new List<string> { category.ToUpper() + " " };

            // The local helper fixes the categories and passes no tags. With the default take of
            // -1, the test expects every match.
            List<string> Links(DateTime start, DateTime end, List<string> participants, NoteArgumentEnity note, int skip = 0, int take = -1) =>
                Factory.GetMoviesByFilterArgs(categories, null, start, end, participants, note, skip, take).Select(a => a.Link).ToList();

            // With no other filter, the order follows the spectator note from highest to lowest:
            // 4.5, 3.2, 3, 2.1.
            Assert.Equal(new[] { first.Link, second.Link, exact.Link, third.Link }, Links(DateTime.MinValue, DateTime.MinValue, null, null));
            // Skip 1 and take 1 return the second film in that order.
            Assert.Equal(new[] { second.Link }, Links(DateTime.MinValue, DateTime.MinValue, null, null, 1, 1));
            // Null categories leave the category filter open, and the tag is expected to match
            // despite its leading space.
            Assert.Equal(new[] { exact.Link }, Factory.GetMoviesByFilterArgs(null, new List<string> { " Super-Héros" }, DateTime.MinValue, DateTime.MinValue, null, null).Select(a => a.Link));
            // The film released before the start bound drops out. Passing MinValue for both
            // bounds, as elsewhere, leaves the date range open.
            Assert.Equal(new[] { first.Link, second.Link, exact.Link }, Links(new DateTime(1965, 1, 1), new DateTime(1975, 1, 1), null, null));
            // Participants are expected to match actors, directors and writers, ignoring case, and
            // a film matches if any of the names does.
            Assert.Equal(new[] { first.Link, third.Link }, Links(DateTime.MinValue, DateTime.MinValue, new List<string> { "alain delon", "JOSÉ GIOVANNI" }, null));
            Assert.Equal(new[] { second.Link }, Links(DateTime.MinValue, DateTime.MinValue, new List<string> { "Jean-Pierre Melville" }, null));
            // GreatThan and LessThan leave out the film noted exactly 3. Equal is expected to
            // return both the 3.2 and the 3 film, so it does not compare notes exactly.
            Assert.Equal(new[] { first.Link, second.Link }, Links(DateTime.MinValue, DateTime.MinValue, null, new NoteArgumentEnity { Note = 3, Operator = NoteOperatorEnum.GreatThan }));
            Assert.Equal(new[] { third.Link }, Links(DateTime.MinValue, DateTime.MinValue, null, new NoteArgumentEnity { Note = 3, Operator = NoteOperatorEnum.LessThan }));
            Assert.Equal(new[] { second.Link, exact.Link }, Links(DateTime.MinValue, DateTime.MinValue, null, new NoteArgumentEnity { Note = 3, Operator = NoteOperatorEnum.Equal }));
            // Photo was never set on this film, yet the cached copy is expected to carry the image
            // from its Photos list.
            Assert.Equal("cercle.jpg", Factory.GetCinemaByUrls(new List<string> { first.Link }).Single().Photo);
        }

        [Fact]
        public void TagsAndDeletion()
        {
            var film = Film(Unique("Amélie"), new DateTime(2001, 4, 25));
            // Tags is nulled to check that AddMovieTag works on a film that has no list yet.
            film.Tags = null;
            var untagged = Film(Unique("Delicatessen"), new DateTime(1991, 4, 17));
            untagged.Tags = null;
            Factory.Add(film);
            Factory.Add(untagged);
            CinemaEntitiesCache.Instance.Update();

            Factory.AddMovieTag(film.Link, "Paris");
            // A tag that differs only in case is expected not to be added twice, and an unknown
            // link is ignored without an error.
            Factory.AddMovieTag(film.Link, "paris");
            Factory.AddMovieTag(film.Link, "Montmartre");
            Factory.AddMovieTag("/inconnu", "Paris");
            Assert.Equal(new[] { "Paris", "Montmartre" }, Factory.GetCinemaByUrl(film.Link).Tags);
            // Tag changes show in the cached copy without an Update.
            Assert.Equal(new[] { "Paris", "Montmartre" }, Factory.GetCinemaByUrls(new List<string> { film.Link }).Single().Tags);
            // Removal is case-sensitive: removing "paris" leaves "Paris" in place, while
            // "Montmartre" is removed.
            Factory.RemoveMovieTag(film.Link, "paris");
            Factory.RemoveMovieTag(film.Link, "Montmartre");
            Assert.Equal(new[] { "Paris" }, Factory.GetCinemaByUrl(film.Link).Tags);

            // The film that has a tag is listed, and the one whose Tags stayed null is not.
            var withTags = Factory.GetMoviesByLessTags(0, int.MaxValue).Select(a => a.Link).ToList();
            Assert.Contains(film.Link, withTags);
            Assert.DoesNotContain(untagged.Link, withTags);

            // Deletion reaches the store at once, but the cache keeps returning the film until the
            // next Update.
            Factory.DeleteCinemasByUrls(new List<string> { film.Link, untagged.Link });
            Assert.Null(Factory.GetCinemaByUrl(film.Link));
            Assert.Single(Factory.GetCinemaByUrls(new List<string> { film.Link }));
            CinemaEntitiesCache.Instance.Update();
            Assert.Empty(Factory.GetCinemaByUrls(new List<string> { film.Link, untagged.Link }));
        }
    }
}
