// A caller of the libraries: stores a few films, searches and filters them, records a user's
// first message and asks for that user's suggestions. Run it through stubs/mongod/with-mongod.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.CineData;
using Common.Search;
using Common.SharedObject;
using Common.SharedObject.User;

// Each run adds three films. Release dates are set relative to now, so the films stay a few months
// old. Each link comes from the lowercased name with spaces turned into hyphens: "La Haine" gives
// "/films/la-haine".
var films = MongoContext.Instance.CinemaFactory;
foreach (var (name, category, note, months) in new[] { ("La Haine", "Drame", 4.4, 2), ("Le Dîner de cons", "Comédie", 4.2, 3), ("Intouchables", "Comédie", 4.6, 4) })
{
    var film = new Cinema { Link = "/films/" + name.ToLower().Replace(' ', '-'), Name = name, SpectatorNote = note, Photo = name + ".jpg", ReleaseDate = DateTime.Now.AddMonths(-months) };
    film.ExtraNames.Add(name);
    film.Categories.Add(new CategoryBase { Name = category });
    film.Actors.Add(new Actor { FullName = "Acteur de " + name });
    films.Add(film);
}
// Refreshes the shared cache after the adds. The tests show that cache-backed reads such as
// GetCinemaByUrls do not see films added since the last Update, so the search and the filter below
// rely on this call coming after the loop.
CinemaEntitiesCache.Instance.Update();

var searcher = new Searcher("dîner");
searcher.Search();
Console.WriteLine("Recherche « dîner » : " + string.Join(", ", searcher.GetResults().Select(a => a.GetName())));

// DateTime.MinValue for both dates and null for the tag and participant lists leave those filters
// open, as in the tests. The note argument keeps films noted strictly above 4.3.
var comedies = films.GetMoviesByFilterArgs(new List<string> { "Comédie" }, null, DateTime.MinValue, DateTime.MinValue, null,
    new NoteArgumentEnity { Note = 4.3, Operator = NoteOperatorEnum.GreatThan });
Console.WriteLine("Comédies notées plus de 4,3 : " + string.Join(", ", comedies.Select(a => a.Name)));

var users = MongoContext.Instance.UserConversationFactory;
users.AddUserConversation("exemple-1", ProviderConversationType.Facebook,
    new Conversation { Message = "Bonjour !", CreatedDate = DateTime.Now, UserInfo = new UserInfo { UserName = "Camille" } });
// The id and provider pair given to AddUserConversation is what identifies the user in both reads
// here.
var user = users.GetUserWithConversations("exemple-1", ProviderConversationType.Facebook);
Console.WriteLine($"Utilisateur : {user.GetName()}, {users.GetPreviousConversations("exemple-1", ProviderConversationType.Facebook, 10).Count} message(s)");

// Suggestions come from the user read back above, with the same open dates and null lists as the
// filter call.
var suggestions = films.GetSuggestedMovies(user, DateTime.MinValue, DateTime.MinValue, null, null);
Console.WriteLine("Suggestions : " + string.Join(", ", suggestions.Select(a => a.Name)));
foreach (var film in suggestions)
    Console.WriteLine($"- {film.Name} : {film.GetMovieDefaultPresentation().Replace('\n', ' ')}");
