/*
 * Holds the persisted profile of one chat user: the conversation history for its provider, liked
 * movies, people, categories and tags, consulted projection rooms, navigation queries, email,
 * location and movie reminders. The constructor and OnDeserialized both take a Paris-time
 * snapshot, and the reminder queries compare dates against it. Reminders move between statuses
 * through UserMovieToRemindModel setters, and each setter refreshes UpdateDate.
 * GetCurrentMovieToSetUpRemind relies on that date to pick the most recent reminder.
 * NavigateSession keeps one query per level and drops deeper levels when a level is revisited.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CineBot.Utilities;
using Common.SharedObject.User;
using Common.Suggestion.Movie;
using MoreLinq;

namespace Common.SharedObject
{
    /// <summary>
    /// Root of the stored user profile; it derives from Data, overrides its GetName and implements
    /// IUserSuggestable.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class UserConversations : Data, IUserSuggestable
    {
        /// <summary>
        /// Captured once when the object is built, or restored by the data contract serializer,
        /// which skips the constructor. The reminder checks compare against this snapshot, not the
        /// clock at call time. FindSystemTimeZoneById throws if the zone id is unknown on the host.
        /// </summary>
        private DateTime _parisTime;      

        /// <summary>
        /// The serializer skips the constructor, so collections and sub-objects missing from the
        /// stored data stay null on a restored user. That is why AddRoom and
        /// GetCurrentMovieToSetUpRemind recreate their lists when null.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            _parisTime = Utility.ParisDateTime(DateTime.Now);
        }

        /// <summary>
        /// Allocates every collection and helper object so a new user can be used at once. The
        /// provider conversations, Session, UserLocation, TrackedSeance and the currently consulted
        /// person, cinema and series start null.
        /// </summary>
        public UserConversations()
        {
            _parisTime = Utility.ParisDateTime(DateTime.Now);
            CategoriesLikedForMovies = new ElementsSystemLiked();
            TagsLikedForMovies = new ElementsSystemLiked();
            Movies = new MoviesSystemLiked();
            Persons = new PersonsSystemLiked();
            MoviesToRemind = new List<UserMovieToRemindModel>();
            Rooms = new List<FavoriteProjectionRoom>();
            NavigateSession = new NavigateSession();
            Email = new EmailEntity();
            Contacts = new UserContactsSystem();
            Subscription = new SubscribtionSystem();
        }

        public bool CategoriesLikedIsComplete()
        {
            // Complete when the user has as many liked categories as CategoriesQuestions holds
            // entities, or when IterationRevival equals exactly 10. A null
            // CategoriesLikedForMovies is never complete.
            return CategoriesLikedForMovies != null && (CategoriesLikedForMovies.Elements.Count == CategoriesQuestions.Instance.Entities.Count || CategoriesLikedForMovies.IterationRevival == 10);
        }

        /// <summary>
        /// Creates only the conversation holder for the given provider, keyed by senderId. With
        /// None all three stay null, and an undefined enum value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public UserConversations(string senderId, ProviderConversationType type, string name) : this()
        {
            Name = name;           
            switch (type)
            {
                case ProviderConversationType.Facebook:
                    FacebookConversations = new ProviderConversations(senderId);
                    break;
                case ProviderConversationType.MicrosoftEmulator:
                    MicrosoftEmulatorConversations = new ProviderConversations(senderId);
                    break;
                case ProviderConversationType.Skype:
                    SkypeConversations = new ProviderConversations(senderId);
                    break;
                case ProviderConversationType.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }

        }

        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Photo { get; set; }

        [System.Runtime.Serialization.DataMember]
        public EmailEntity Email { get; set; }


        public bool EmailIsSetup()
        {


            // Set up only when an Email entity exists, its address is non-empty and it has been
            // activated.
            if (Email == null) return false;

            return !Email.Email.IsNullOrEmpty() && Email.EmailIsActivated;
        }

        public override string GetName()
        {
            // Falls back to the user-name part of the email address, or to an empty string when
            // there is no Email entity.
            if (!Name.IsNullOrEmpty()) return Name;

            return Email == null ? string.Empty : Email.Email.GetUserNameOfEmail();
        }


        [System.Runtime.Serialization.DataMember]
        public UserContactsSystem Contacts { get; set; }


        [System.Runtime.Serialization.DataMember]
        public SubscribtionSystem Subscription { get; set; }




        /// <summary>
        /// Checks Facebook, then Skype, then the emulator. GetSenderType checks Facebook, the
        /// emulator, then Skype, so the two only agree when a single provider is set.
        /// </summary>
        public string GetSenderId()
        {
            if (FacebookConversations != null) return FacebookConversations.SenderId;

            if (SkypeConversations != null) return SkypeConversations.SenderId;

            return MicrosoftEmulatorConversations.SenderId;
        }



        [System.Runtime.Serialization.DataMember]
        public ElementSession Session { get; set; }


        [System.Runtime.Serialization.DataMember]
        public ProviderConversations MicrosoftEmulatorConversations { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ProviderConversations FacebookConversations { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ProviderConversations SkypeConversations { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Person CurrentConsultedPerson { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Cinema CurrentConsultedCinema { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Series CurrentConsultedSeries { get; set; }

        [System.Runtime.Serialization.DataMember]
        public UserLocation UserLocation { get; set; }

        [System.Runtime.Serialization.DataMember]
        public MoviesSystemLiked Movies { get; set; }

        [System.Runtime.Serialization.DataMember]
        public PersonsSystemLiked Persons { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ElementsSystemLiked CategoriesLikedForMovies { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ElementsSystemLiked TagsLikedForMovies { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<UserMovieToRemindModel> MoviesToRemind { get; set; }


        [System.Runtime.Serialization.DataMember]
        public List<FavoriteProjectionRoom> Rooms { get; set; }

        /// <summary>
        /// Ignores empty names and matches existing rooms by exact, case-sensitive name. A new room
        /// starts with ConsultedCount 1. For a known room the count goes up and IsFavorite is
        /// overwritten by the argument, so calling with the default false clears a favorite.
        /// </summary>
        public void AddRoom(string roomName, bool isFavorite = false)
        {
            if (roomName.IsNullOrEmpty()) return;

            if (Rooms == null) Rooms = new List<FavoriteProjectionRoom>();

            if (Rooms.All(a => a.Name != roomName))
            {
                Rooms.Add(new FavoriteProjectionRoom()
                {
                    Name = roomName,
                    ConsultedCount = 1,
                    IsFavorite = isFavorite
                });
            }
            else
            {
                var room = Rooms.SingleOrDefault(a => a.Name == roomName);

                if (room != null)
                {
                    room.IsFavorite = isFavorite;
                    room.ConsultedCount++;
                }
            }
        }

        /// <summary>
        /// Clears only the favorite flag; ConsultedCount and the room itself stay.
        /// </summary>
        public void UnSetFavoriteRoom(string roomName)
        {
            if (roomName.IsNullOrEmpty()) return;

            var room = Rooms?.SingleOrDefault(a => a.Name == roomName);

            if (room == null) return;

            room.IsFavorite = false;
        }

        /// <summary>
        /// Returns a new list that shares the room objects.
        /// </summary>
        public List<FavoriteProjectionRoom> GetFavoriteRooms()
        {
            if (Rooms == null || !Rooms.Any())        
                return new List<FavoriteProjectionRoom>();



            var favoriteRooms = Rooms.OrderByDescending(a => a.ConsultedCount).Where(a => a.IsFavorite);

            // Favorites come first by descending ConsultedCount, then the other rooms in stored
            // order, unsorted. For A(5, fav), B(9), C(2, fav) the result is A, C, B. With no
            // favorites every room is sorted by ConsultedCount.
            return favoriteRooms.Any() ? favoriteRooms.Union(Rooms.ExceptBy(favoriteRooms, a => a.Name)).ToList() : Rooms.OrderByDescending(a => a.ConsultedCount).ToList();
        }

        [System.Runtime.Serialization.DataMember]
        public string LastRequestBeForeShareLocation { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ProjectingRoom TrackedSeance { get; set; }

        [System.Runtime.Serialization.DataMember]
        public NavigateSession NavigateSession { get; set; }

        /// <summary>
        /// Expects the conversation holder for that provider to exist; None and any other value add
        /// nothing.
        /// </summary>
        public void AddConversation(ProviderConversationType type, Conversation conversation)
        {
            switch (type)
            {
                case ProviderConversationType.Facebook:
                    FacebookConversations.Add(conversation);
                    break;
                case ProviderConversationType.MicrosoftEmulator:
                    MicrosoftEmulatorConversations.Add(conversation);
                    break;
                case ProviderConversationType.Skype:
                    SkypeConversations.Add(conversation);
                    break;
            }

        }

        public ProviderConversationType GetSenderType()
        {
            // Falls back to Skype when neither Facebook nor the emulator holder is set.
            return FacebookConversations != null ? ProviderConversationType.Facebook : (MicrosoftEmulatorConversations != null ? ProviderConversationType.MicrosoftEmulator : ProviderConversationType.Skype);
        }

        public List<Conversation> GetConversations(ProviderConversationType type)
        {


            if (type == ProviderConversationType.Facebook)
                return FacebookConversations.Conversations;

            if (type == ProviderConversationType.MicrosoftEmulator)
                return MicrosoftEmulatorConversations.Conversations;

            if (type == ProviderConversationType.Skype)
                return SkypeConversations.Conversations;

            // Reached only for None or an undefined value.
            return null;
        }

        /// <summary>
        /// The default degree of -1 keeps elements with Degree of -1 or more. Category and tag
        /// names are merged, and Union removes exact duplicate names.
        /// </summary>
        public IEnumerable<string> GetTagsNames(int degree = -1)
        {
          var categories = CategoriesLikedForMovies == null || !CategoriesLikedForMovies.Elements.Any() ? new List<string>() : CategoriesLikedForMovies.Elements.Where(a => a.Degree >= degree).Select(a => a.Name);
          var tags = TagsLikedForMovies == null || !TagsLikedForMovies.Elements.Any() ? new List<string>() : TagsLikedForMovies.Elements.Where(a => a.Degree >= degree).Select(a => a.Name);

          return categories.Union(tags);
        }

        public UserMovieToRemindModel GetCurrentMovieToSetUpRemind()
        {
            // Among reminders in ReadyToActivate or Activated state, picks the one with the latest
            // UpdateDate, or null.
            if (MoviesToRemind == null) MoviesToRemind = new List<UserMovieToRemindModel>();

            return MoviesToRemind.OrderByDescending(a => a.UpdateDate).FirstOrDefault(a => a.ToRemind());
        }

        /// <summary>
        /// Moves every Activated reminder back to ReadyToActivate; each one gets a new UpdateDate.
        /// </summary>
        public void ResetStatusToReadyActivate()
        {
            MoviesToRemind.Where(a => a.IsActivated()).ForEach(movie =>
            {
                movie.SetReadyToActivate();
            });
        }

        public List<UserMovieToRemindModel> GetMoviesReadyToSuggest()
        {
            // Keeps reminders whose Date is before the Paris snapshot taken at construction or
            // deserialization, not the clock now, and whose status is ReadyToRemind.
            return (MoviesToRemind.Where(a => a.Date < _parisTime && a.IsReadyToRemind())).ToList();
        }

        public void SuggestMovies()
        {
            // Each match becomes Suggested, so it no longer passes the ReadyToRemind test and a
            // second call finds none of them.
            GetMoviesReadyToSuggest().ForEach(item =>
            {
                item.SetSuggested();
            });
        }




        public bool HasMovieToSuggested()
        {
            // Uses the same test as GetMoviesReadyToSuggest.
            return MoviesToRemind.Any(a => a.Date < _parisTime && a.IsReadyToRemind());
        }

        public bool HasCartegoriesLiked()
        {
            return CategoriesLikedForMovies != null && CategoriesLikedForMovies.Elements.Any();
        }

        public bool HasTagsLiked()
        {
            return TagsLikedForMovies != null && TagsLikedForMovies.Elements.Any();    
        }

        /// <summary>
        /// Links only Movies, CategoriesLikedForMovies and TagsLikedForMovies to the user; Persons
        /// is not touched. Passing null clears those links.
        /// </summary>
        private void SetupAsParent(UserConversations user)
        {
            Movies.Parent = user;
            CategoriesLikedForMovies.Parent = user;
            TagsLikedForMovies.Parent = user;
        }

        public void SetupAsParent()
        {
           SetupAsParent(this);
        }

        public void UnSetUpAsParent()
        {
            SetupAsParent(null);
        }
        
  

        public bool HasMovies()
        {
            return Movies != null && Movies.Elements.Any();
        }

        public string GetLastMovieLink()
        {
            // Takes the last element in list order and gives an empty string when there is none.
            var movie = Movies.Elements.LastOrDefault();

            return movie != null ? movie.Movie.Link : string.Empty;
        }
     
        public bool AreadySuggested(string link)
        {
            // Matches the link exactly against every liked movie.
            return Movies.Elements.Any(a => a.Movie.Link == link);
        }

        public IElementsSystemLiked GetTagsLiked()
        {
            return TagsLikedForMovies;
        }

        public IElementsSystemLiked GetCategoriesLiked()
        {
            return CategoriesLikedForMovies;
        }
             
        public IList<IMovieLikable> GetMovies(ElementLikedMovieType type)
        {
            // Compares each element's Pattern string with the enum member name.
            return Movies.Elements.Where(a => a.Pattern == type.ToString()).Select(a => a as IMovieLikable).ToList();
        }

        public IList<IMovieLikable> GetMovies()
        {
            return Movies.Elements.Select(a => a as IMovieLikable).ToList();
        }

        public IEnumerable<IActorLiked> GetFavoritesActors()
        {
            return GetFavoritesActors(GetMovies().ToList());
        }

        public IEnumerable<IActorWithMovieLiked> GetFavoritesActorsWithMovies(List<IMovieLikable> movies)
        {
            return GetFavoritesActors(movies);
        }
        public IEnumerable<IActorWithMovieLiked> GetFavoritesActorsWithMovies(IMovieLikable movie)
        {
           return GetFavoritesActorsWithMovies(new List<IMovieLikable> {movie});
        }

        public IEnumerable<IActorWithMovieLiked> GetFavoritesActors(List<IMovieLikable> movies)
        {
            // Build must run before OutPutRoles is read.
            var factory = new FavoritesActorsFactory(movies);
            factory.Build();

            return factory.OutPutRoles;
        }

        public bool AskedAddress()
        {
            // True only when a location was stored less than 30 minutes ago by the local clock.
            return UserLocation != null && (DateTime.Now - UserLocation.Date).TotalMinutes < 30;
        }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class FavoriteProjectionRoom
    {
        [System.Runtime.Serialization.DataMember]
        public bool IsFavorite { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMember]
        public long ConsultedCount { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class NavigateSession
    {
        public NavigateSession()
        {
            Items = new List<NavigateSessionItem>();
        }

        [System.Runtime.Serialization.DataMember]
        public List<NavigateSessionItem> Items { get; set; }


        /// <summary>
        /// Clean(level - 1) drops every item at this level or deeper before appending. With levels
        /// 1, 2, 3, Add(2, q) leaves level 1 and the new level 2. When items come only through Add,
        /// each level appears at most once.
        /// </summary>
        public void Add(int level, string query)
        {
            Clean(level - 1);

            Items.Add(new NavigateSessionItem()
            {
                Level = level,
                Query = query
            });
        }

        public string GetQuery(int level)
        {
            // Takes the first item at that level and returns an empty string when there is none.
            var item = Items.FirstOrDefault(a => a.Level == level);

            return item == null ? string.Empty : item.Query;
        }

        /// <summary>
        /// Replaces Items with a new list of the items at or above the given level. The default of
        /// -1 removes every item with Level 0 or more.
        /// </summary>
        public void Clean(int level = -1)
        {
            if (!Items.Any()) return;

            Items = Items.Where(a => a.Level <= level).ToList();
        }
    }
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class NavigateSessionItem
    {
        [System.Runtime.Serialization.DataMember]
        public string Query { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Level { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class EmailEntity
    {
        [System.Runtime.Serialization.DataMember]
        public string Email { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool EmailIsActivated { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool EmailIsSent { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class UserLocation
    {
        [System.Runtime.Serialization.DataMember]
        public DateTime Date { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Location Location { get; set; }
    }

    /// <summary>
    /// A movie reminder with a target Date and a status. Each status setter stamps UpdateDate
    /// before changing Status.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class UserMovieToRemindModel
    {
        [System.Runtime.Serialization.DataMember]
        public MovieLiked Movie { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime Date { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime UpdateDate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public UserMovieToRemindStatus Status { get; set; }

        [System.Runtime.Serialization.DataMember]
        public UserMovieToRemindSetterType Type { get; set; }


        /// <summary>
        /// Records who set the reminder; UpdateDate is left unchanged.
        /// </summary>
        public void SetActivatorSource(UserMovieToRemindSetterType type)
        {
            Type = type;
        }

        private void Updatedate()
        {
            // Passes the local time and that time zone id to Utility.GetDateTime.
            UpdateDate = CineBot.Utilities.Utility.GetDateTime(DateTime.Now, "Romance Standard Time");
        }

        /// <summary>
        /// True in the ReadyToActivate or Activated states; GetCurrentMovieToSetUpRemind filters on
        /// this.
        /// </summary>
        public bool ToRemind()
        {
            return IsReadyToActivated() || IsActivated();
        }


        public bool IsReadyToActivated()
        {
            return Status == UserMovieToRemindStatus.ReadyToActivate;
        }

        public bool IsActivated()
        {
            return Status == UserMovieToRemindStatus.Activated;
        }

        public void SetActivated()
        {
            Updatedate();
            Status = UserMovieToRemindStatus.Activated;
        }

        public bool IsReadyToRemind()
        {
            return Status == UserMovieToRemindStatus.ReadyToRemind;
        }

        public void SetReadyToRemind()
        {
            Updatedate();
            Status = UserMovieToRemindStatus.ReadyToRemind;
        }

        public bool IsSuggested()
        {
            return Status == UserMovieToRemindStatus.Suggested;
        }

        public void SetSuggested()
        {
            Updatedate();
            Status = UserMovieToRemindStatus.Suggested;
        }

        public bool IsWatching()
        {
            return Status == UserMovieToRemindStatus.Wacthing;
        }
        public void SetWatching()
        {
            Updatedate();
            Status = UserMovieToRemindStatus.Wacthing;
        }

        public void SetWatched()
        {
            Updatedate();
            Status = UserMovieToRemindStatus.Wacthed;
        }

        public void SetClosed()
        {
            Updatedate();
            Status = UserMovieToRemindStatus.Closed;
        }
        public void SetReadyToActivate()
        {
            Updatedate();
            Status = UserMovieToRemindStatus.ReadyToActivate;
        }


        public string GetDateToWatch()
        {
            // Compares against today's local date. Other days are shown in French with the
            // weekday, day, month and time; today is shown as "aujourd'hui à" followed by the hour
            // and minutes.
            if (Date.Date != DateTime.Now.Date)
                return Date.ToString("dddd dd MMMM à HH:mm", CultureInfo.CreateSpecificCulture("fr-FR"));

            return "aujourd'hui à " + Date.ToString("HH:mm", CultureInfo.CreateSpecificCulture("fr-FR"));
        }
    }

   
}
