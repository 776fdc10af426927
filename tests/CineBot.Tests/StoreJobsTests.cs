/*
 * Exercises each store collection of MongoContext against the shared database. The collections are
 * series, persons, commentators, contribution providers, tag questions, trailers and news,
 * suggestion lists, projected movies and rooms, and category summaries. Each test gets a fresh
 * ten-character id, since xUnit creates a new class instance per test, and appends it to names and
 * links to filter shared collections down to its own records. Several tests check that re-adding a
 * record with an existing link or name updates the stored one and keeps its id, and that paging
 * arguments skip and take in the expected order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.CineData;
using Common.SharedObject;
using Common.SharedObject.Category;
using Common.SharedObject.User;
using MongoDB.Bson;
using Xunit;

namespace CineBot.Tests
{
    public class StoreJobsTests
    {
        /// <summary>
        /// Recomputed for every test instance, so records from different tests and runs never
        /// collide.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("N").Substring(0, 10);

        [Fact]
        public void Series()
        {
            var factory = MongoContext.Instance.SeriesFactory;
            // The count is read first so the assertion checks a difference, as the collection may
            // already hold other series.
            var count = factory.GetSeriesCount();
            var series = new Series { Link = "/series/" + _id, Name = "Le Bureau des légendes " + _id };
            series.Seasons.Add(new Season { Name = "Saison 1", Link = "/saison/" + _id });
            series.Actors.Add(new Actor { FullName = "Mathieu Kassovitz" });
            series.Producers.Add(new Producer { FullName = "Alex Berger" });
            series.Directors.Add(new Director { FullName = "Éric Rochant" });
            series.Creators.Add(new Creator { FullName = "Éric Rochant" });
            series.Writers.Add(new Writer { FullName = "Camille de Castelnau" });
            factory.Add(series);
            // A one-word name, kept as the contrast for the multi-word query below.
            factory.Add(new Series { Link = "/series/single/" + _id, Name = "Kaamelott" + _id });

            Assert.Equal(count + 2, factory.GetSeriesCount());
            Assert.Equal(series.Name, factory.GetSeriesByUrl(series.Link).Name);
            // Lookups get the upper-cased name, so they must ignore case. Each role getter returns
            // the people of that role for the series, and an unknown series gives null rather than
            // an empty list.
            var name = series.Name.ToUpper();
            Assert.Equal(series.Link, factory.GetSeriesByName(name).Link);
            Assert.Equal("Saison 1", factory.GetSeasonByUrl("/saison/" + _id).Name);
            Assert.Equal("Mathieu Kassovitz", factory.GetActors(name).Single().FullName);
            Assert.Equal("Alex Berger", factory.GetProducers(name).Single().FullName);
            Assert.Equal("Éric Rochant", factory.GetDirectors(name).Single().FullName);
            Assert.Equal("Éric Rochant", factory.GetCreators(name).Single().FullName);
            Assert.Equal("Camille de Castelnau", factory.GetWriters(name).Single().FullName);
            Assert.Null(factory.GetWriters("inconnue " + _id));
            var multiWords = factory.GetSeriesWithMultiWordsName().Select(a => a.Link).ToList();
            Assert.Contains(series.Link, multiWords);
            // The one-word series must be left out of the multi-word results.
            Assert.DoesNotContain("/series/single/" + _id, multiWords);

            series.Format = "52 minutes";
            // Update writes the changed Format back so the URL lookup returns it.
            factory.Update(series);
            Assert.Equal("52 minutes", factory.GetSeriesByUrl(series.Link).Format);
        }

        [Fact]
        public void People()
        {
            var factory = MongoContext.Instance.PersonFactory;
            var name = "Juliette Binoche " + _id;
            var person = new Person { Link = "/p/" + _id, FullName = name, Photo = "binoche.jpg" };
            factory.AddPerson(person);
            var id = factory.GetPersonByUrl(person.Link).Id;
            // Adding a person whose link already exists updates that record in place: the Id is
            // the same and the Biography is new.
            factory.AddPerson(new Person { Link = person.Link, FullName = name, Biography = "Actrice" });
            var stored = factory.GetPersonByUrl(person.Link);
            Assert.Equal(id, stored.Id);
            Assert.Equal("Actrice", stored.Biography);
            // Name lookup trims surrounding spaces and ignores case.
            Assert.Equal(person.Link, factory.GetPersonByName("  " + name.ToUpper() + " ").Link);
            Assert.Equal(person.Link, factory.GetPersonsByNames(new List<string> { name }).Single().Link);

            var small = new Person { Link = "/p/small/" + _id, FullName = "Petit rôle " + _id, Filmography = { new Common.SharedObject.Filmography.FilmographyItem() } };
            var big = new Person { Link = "/p/big/" + _id, FullName = "Grand rôle " + _id };
            big.Filmography.AddRange(Enumerable.Range(0, 3).Select(_ => new Common.SharedObject.Filmography.FilmographyItem()));
            factory.AddPerson(small);
            factory.AddPerson(big);
            var withoutPhoto = factory.GetPersonsWithoutPhoto(0, int.MaxValue).Select(a => a.Link).ToList();
            // Persons without a photo come ordered by filmography size, larger first, so the
            // three-item person precedes the one-item one.
            Assert.True(withoutPhoto.IndexOf(big.Link) >= 0 && withoutPhoto.IndexOf(big.Link) < withoutPhoto.IndexOf(small.Link));
            Assert.Equal(2, factory.GetPersons(1, 2).Count);

            // The persons cache is refreshed before the lower-cased name search, which must then
            // find exactly this person.
            PersonBaseEntitiesCache.Instance.Update();
            Assert.Equal(person.Link, factory.GetPersonsbyName(name.ToLower()).Single().Link);
            factory.Delete(stored);
            // After Delete, the link lookup returns null.
            Assert.Null(factory.GetPersonByUrl(person.Link));
        }

        [Fact]
        public void Commentators()
        {
            var factory = MongoContext.Instance.CommentatorCollectionFactory;
            var critic = new EntityCritics { MovieLink = "/m", Opinion = MovieOpinionEnum.Excellent, Sentences = { "Sublime" } };
            factory.Add(new List<Commentator> { new Commentator { Link = "/c/" + _id, FullName = "Critique", Critics = new List<EntityCritics>() } });
            var id = factory.GetCommentatorByLink("/c/" + _id).Id;
            // Re-adding a commentator with the same link keeps the first Id and stores the new
            // critics list.
            factory.Add(new List<Commentator> { new Commentator { Link = "/c/" + _id, FullName = "Critique", Critics = new List<EntityCritics> { critic } } });

            var stored = factory.GetCommentatorByLink("/c/" + _id);
            Assert.Equal(id, stored.Id);
            Assert.Equal("Sublime", stored.Critics.Single().Sentences.Single());
        }

        [Fact]
        public void ContributionProviders()
        {
            var factory = MongoContext.Instance.ContributionMoviesProviderCollectionFactory;
            var name = "Fournisseur " + _id;
            factory.Add(new ContributionMoviesProvider { Name = name });
            // The provider name is passed upper-cased, so provider lookup ignores case. The
            // returned category carries a non-empty Guid id.
            var category = factory.AddCategory(name.ToUpper(), new ContributionMoviesCategory { Name = "Films Cultes " + _id, Movies = { new ContributionMoviesItem { Name = "La Haine", Year = "1995" } } });
            factory.AddCategory(name, new ContributionMoviesCategory { Name = "Vide " + _id });
            Assert.NotEqual(Guid.Empty, category.Id);

            Assert.Equal(2, factory.GetProvider(name).Categories.Count);
            Assert.Equal("La Haine", factory.GetMovies(category.Id).Single().Name);
            // An unknown category id gives null, not an empty list.
            Assert.Null(factory.GetMovies(Guid.NewGuid()));
            // Tags are found by lower-case title together with year, so a different year gives
            // none. The parameterless form returns all tag names lower-cased and comma-joined.
            Assert.Equal(new[] { category.Name }, factory.GetTagsByProviders("la haine", "1995"));
            Assert.Empty(factory.GetTagsByProviders("la haine", "1996"));
            Assert.Contains(category.Name.ToLower(), factory.GetTagsByProviders().Split(','));

            // Passing the category name lower-cased still matches the category.
            factory.AddExtraNameToCategory(name, category.Name.ToLower(), "cultes");
            factory.AddExtraNameToCategory(name, "Vide " + _id, "rien");
            var stored = factory.GetProvider(name).Categories;
            Assert.Equal(new[] { "cultes" }, stored.Single(a => a.Id == category.Id).ExtraNames);
            Assert.Empty(stored.Single(a => a.Name == "Vide " + _id).ExtraNames);
            factory.RemoveExtraNameFromeCategory(name, category.Name, "cultes");
            Assert.Empty(factory.GetProvider(name).Categories.Single(a => a.Id == category.Id).ExtraNames);

            category.Movies.Add(new ContributionMoviesItem { Name = "Ma 6-T va crack-er", Year = "1997" });
            // UpdateCategory replaces the stored movie list, which now holds two films.
            factory.UpdateCategory(name, category);
            Assert.Equal(2, factory.GetMovies(category.Id).Count);
            // Once the category is deleted, its movies lookup gives null and one category remains.
            factory.DeleteCategory(name, category.Name);
            Assert.Null(factory.GetMovies(category.Id));
            Assert.Single(factory.GetProvider(name).Categories);

            // A category stored with null ExtraNames; removing a name from it must not throw.
            factory.AddCategory(name, new ContributionMoviesCategory { Name = "Sans autre nom " + _id, ExtraNames = null });
            factory.RemoveExtraNameFromeCategory(name, "Sans autre nom " + _id, "rien");
        }

        [Fact]
        public void TagQuestions()
        {
            var factory = MongoContext.Instance.QuestionTagMoviesCollectionFactory;
            var first = factory.AddItem(new QuestionOnTagMovies { Element = "espace " + _id, Position = 2, Popularity = 5, Samples = { new Cinema { Name = "Gravity" } } });
            var second = factory.AddItem(new QuestionOnTagMovies { Element = "mer " + _id, Position = 1, Popularity = 9 });
            factory.UpdateQuery(first.Id, "films dans l'espace");
            // Adding an item whose Element already exists returns the stored item: same Id,
            // earlier Query kept, Popularity replaced by the new value.
            var again = factory.AddItem(new QuestionOnTagMovies { Element = "espace " + _id, Position = 2, Popularity = 7 });
            Assert.Equal(first.Id, again.Id);
            Assert.Equal("films dans l'espace", again.Query);
            Assert.Equal(7, again.Popularity);

            // Keeps only this run's items, by the id suffix, in the order the store returned them.
            List<string> Mine(IEnumerable<QuestionOnTagMovies> items) => items.Where(a => a.Element.EndsWith(_id)).Select(a => a.Id).ToList();
            // Items come by ascending Position, so "mer" (1) precedes "espace" (2). Only items
            // without a Query appear in the second list.
            Assert.Equal(new[] { second.Id, first.Id }, Mine(factory.GetItems(0, int.MaxValue)));
            Assert.Equal(new[] { second.Id }, Mine(factory.GetItemsWithoutQuery(0, int.MaxValue)));
            first.Position = 0;
            // Moves the first item to position 0 so it leads. The entry with a fresh id matches
            // nothing and must be ignored.
            factory.UpdatePositionQueries(new List<QuestionOnTagMovies> { first, new QuestionOnTagMovies { Id = ObjectId.GenerateNewId().ToString(), Position = 3 } });
            Assert.Equal(new[] { first.Id, second.Id }, Mine(factory.GetItems(0, int.MaxValue)));
            // Even items stored with samples come back with empty Samples from this call.
            Assert.All(factory.GetItemsWithoutSamples(0, int.MaxValue), a => Assert.Empty(a.Samples));

            second.Query = "films en mer";
            factory.Update(second);
            Assert.Empty(Mine(factory.GetItemsWithoutQuery(0, int.MaxValue)));
            factory.Delete(second.Id);
            Assert.Equal(new[] { first.Id }, Mine(factory.GetItems(0, int.MaxValue)));
        }

        [Fact]
        public void TrailersAndNewsNewestFirst()
        {
            var trailers = MongoContext.Instance.TrailerCollectionFactory;
            var date = new DateTime(2200, 1, 1).AddDays(new Random().Next(10000));
            // After both batches /t1 is gone and /t1bis, with the same title, stands in its place.
            trailers.AddTrailers(new List<Trailer> { new Trailer("/t1", "Bande-annonce A " + _id, date, "a.jpg"), new Trailer("/t2", "Bande-annonce B " + _id, date.AddDays(-1), "b.jpg"), new Trailer() });
            trailers.AddTrailers(new List<Trailer> { new Trailer("/t1bis", "Bande-annonce A " + _id, date.AddDays(-2), "a2.jpg") });
            var mine = trailers.GetTrailers(0, int.MaxValue).Where(a => a.Video.Title.EndsWith(_id)).ToList();
            // Newest first: /t2 at one day before /t1bis at two days earlier.
            Assert.Equal(new[] { "/t2", "/t1bis" }, mine.Select(a => a.EntityLink));

            var news = MongoContext.Instance.NewsCollectionFactory;
            news.AddNews(new List<News> { new News { Link = "/n1/" + _id, Title = "Avant", Date = date }, new News { Link = "/n2/" + _id, Title = "Après", Date = date.AddDays(1) } });
            news.AddNews(new List<News> { new News { Link = "/n1/" + _id, Title = "Avant, mis à jour", Date = date } });
            // GetNews with -1 as the second argument returns every item, newest first. The
            // re-added link carries the updated title rather than a duplicate.
            var all = news.GetNews(0, -1).Where(a => a.Link.EndsWith(_id)).ToList();
            Assert.Equal(new[] { "Après", "Avant, mis à jour" }, all.Select(a => a.Title));
            // One skipped and one taken gives a single item.
            Assert.Single(news.GetNews(1, 1));
        }

        [Fact]
        public void StoredSuggestionLists()
        {
            var factory = MongoContext.Instance.MoviesToSuggest;
            var user = ObjectId.GenerateNewId().ToString();
            // An unknown user is not ready and its list is flagged to compute; SetUpToCompile
            // keeps that flag.
            Assert.False(factory.ReadyToSetupCompilableState(user));
            Assert.True(factory.GetMoviesToSuggest(user).ToCompute());
            factory.SetUpToCompile(user);
            Assert.True(factory.GetMoviesToSuggest(user).ToCompute());

            var list = new MoviesToSuggest { UserId = user };
            // Thirteen items with twelve already suggested counts as ready. Turning one back to
            // unsuggested (11 of 13) makes the list not ready.
            list.Items.AddRange(Enumerable.Range(0, 13).Select(i => new MoviesToSuggestItem { Link = "/m" + i, Suggested = i < 12 }));
            factory.AddMovies(new List<MoviesToSuggest> { list });
            Assert.True(factory.ReadyToSetupCompilableState(user));
            list.Items[0].Suggested = false;
            factory.Update(list);
            Assert.False(factory.ReadyToSetupCompilableState(user));
            Assert.Single(factory.GetItems(), a => a.UserId == user);

            var other = ObjectId.GenerateNewId().ToString();
            // Update with an unknown user id still stores a list that can be read back.
            factory.Update(new MoviesToSuggest { UserId = other });
            Assert.NotNull(factory.GetMoviesToSuggest(other));
            factory.SetUpToCompile(ObjectId.GenerateNewId().ToString());
            // GetMovies(1, 3) equals skipping one and taking three of GetItems, so its arguments
            // are skip and take over the same order.
            Assert.Equal(factory.GetItems().Skip(1).Take(3).Select(a => a.Id), factory.GetMovies(1, 3).Select(a => a.Id));
        }

        [Fact]
        public void ProjectedMoviesAndRooms()
        {
            var projected = MongoContext.Instance.ProjectedMovies;
            // A later batch for the same type replaces that type's earlier links, so /a and /b are
            // gone while ThisWeek is untouched.
            projected.AddMovies(MovieProjectedType.MostConsulted, new List<ProjectedMovie> { new ProjectedMovie("/a", MovieProjectedType.MostConsulted), new ProjectedMovie("/b", MovieProjectedType.MostConsulted) });
            projected.AddMovies(MovieProjectedType.ThisWeek, new List<ProjectedMovie> { new ProjectedMovie("/c", MovieProjectedType.ThisWeek) });
            projected.AddMovies(MovieProjectedType.MostConsulted, new List<ProjectedMovie> { new ProjectedMovie("/d", MovieProjectedType.MostConsulted), new ProjectedMovie("/e", MovieProjectedType.MostConsulted) });
            Assert.Equal(new[] { "/d", "/e" }, projected.GetLinkMovies(MovieProjectedType.MostConsulted));
            // Skip one and take one leaves /e.
            Assert.Equal(new[] { "/e" }, projected.GetMovies(MovieProjectedType.MostConsulted, 1, 1).Select(a => a.Link));
            Assert.Equal(new[] { "/c" }, projected.GetLinkMovies(MovieProjectedType.ThisWeek));

            var rooms = MongoContext.Instance.ProjectionRoom;
            var name = "Le Champo " + _id;
            rooms.AddProjectionRoom(new ProjectingRoom { Name = name, Address = "51 rue des Écoles" });
            // A second room with an existing name does not create another record.
            rooms.AddProjectionRoom(new ProjectingRoom { Name = name, Address = "ailleurs" });
            rooms.AddProjectionRoom(new ProjectingRoom { Name = "Le Louxor " + _id });
            var room = rooms.GetRooms(new List<string> { name, "inconnue" }).Single();
            room.Address = "51 rue des Écoles, Paris";
            room.Tags.Add("art et essai");
            // Updating the room writes both the new address and the tag back.
            rooms.UpdateProjectionRoom(room);
            var mine = rooms.GetRooms(new List<string> { name, "inconnue" });
            Assert.Equal("51 rue des Écoles, Paris", mine.Single().Address);
            Assert.Equal(new[] { "art et essai" }, mine.Single().Tags);
            // -1 as the second argument returns all rooms; skip one and take one gives a single
            // room.
            Assert.Equal(2, rooms.GetRooms(0, -1).Count(a => a.Name.EndsWith(_id)));
            Assert.Single(rooms.GetRooms(1, 1));
        }

        [Fact]
        public void CategorySummariesAndTheCommonStoreCalls()
        {
            var factory = MongoContext.Instance.CategoryResumFactory;
            var count = factory.GetCategoriesCount();
            var drama = new CategoryResum { Name = "Drame " + _id, ElementsNumber = 12 };
            factory.Add(drama);
            // Covers both the single and the list overloads of Add.
            factory.Add(new List<CategoryResum> { new CategoryResum { Name = "Comédie " + _id, ElementsNumber = 3 }, new CategoryResum { Name = "Western " + _id, ElementsNumber = 1 } });
            Assert.Equal(count + 3, factory.GetCategoriesCount());

            var mine = factory.GetItems().Where(a => a.Name.EndsWith(_id)).ToList();
            mine.ForEach(a => a.ElementsNumber += 100);
            // Items changed in memory are written back with one list Update. The test then expects
            // them in insertion order: 112, 103 and 101.
            factory.Update(mine);
            Assert.Equal(new long[] { 112, 103, 101 }, factory.GetItems().Where(a => a.Name.EndsWith(_id)).Select(a => a.ElementsNumber));

            // Add sets drama.Id on the passed object, since GetItem finds it by that id.
            Assert.Equal(drama.Name, factory.GetItem(drama.Id).Name);
            factory.Remove(drama);
            Assert.Null(factory.GetItem(drama.Id));
            // Remove brings the count back down by one.
            Assert.Equal(count + 2, factory.GetCategoriesCount());
        }
    }
}
