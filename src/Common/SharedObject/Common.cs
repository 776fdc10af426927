/*
 * Data contracts for screenings, trailers, shared entities, contributed movie lists and per-user
 * social state. A screening schedule nests day, then room, then format, then seance time.
 * UserContactsSystem holds the mutable state. Its Add methods recreate a null list before use,
 * register the user in Users, and record each movie URL at most once per user per list. Bookings
 * are kept as one MovieProjectedBooked per URL. Updating requires every contact to be in Users,
 * and removing requires the given user to be in Users; both throw when the URL has no booking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CineBot.Utilities;
using MongoDB.Bson.Serialization.Attributes;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
	public class ProjectingDay
	{
		public ProjectingDay()
		{
			Rooms = new List<ProjectingRoom>();
		}

		[DataMember]
		public DateTime Date { get; set; }

		[DataMember]
		public List<ProjectingRoom> Rooms { get; set; }
    }

    /// <summary>
    /// A cinema room within a screening day. Coordinates are kept as strings exactly as received.
    /// Formats holds the per-format seance lists, and GetName exposes Name through the Data base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProjectingRoom : Data

	{
	    public ProjectingRoom()
		{
			Formats =new List<ProjectingFormat>();
		    Tags =new List<string>();
		}

		[DataMember]
        public string Name { get; set; }

		[DataMember]
        public List<string> Tags { get; set; }

		[DataMember]
		public string Address { get; set; }

		[DataMember]
		public string Lat { get; set; }

		[DataMember]
		public string Long { get; set; }

		[DataMember]
		public List<ProjectingFormat> Formats { get; set; }

	    public override string GetName()
	    {
	        return Name;
	    }

    }

    [Serializable]
    [DataContract]
    public class ProjectingFormat
	{
		public ProjectingFormat()
		{
			Seances = new List<Seance>();
		}

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public List<Seance> Seances { get; set; }
	}

    [Serializable]
    [DataContract]
    public class Seance
	{
		/// <summary>
		/// The seance time is a free-form string. MovieProjectedBooked parses a similar "HH:mm"
		/// value by splitting on ':'.
		/// </summary>
		[DataMember]
		public string Time { get; set; }
	}

    /// <summary>
    /// A note threshold paired with the comparison operator to apply to it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class NoteArgumentEnity
	{
		[DataMember]
		public double Note { get; set; }

	    [DataMember]
	    public NoteOperatorEnum Operator { get; set; }
	}

    [DataContract]
	public class Trailer : Data, IRssParserModel
	{
		public Trailer() {}

		/// <summary>
		/// Video is built from the same link and title plus the photo, so Video.Link and EntityLink
		/// start out equal.
		/// </summary>
		public Trailer(string link, string title, DateTime date,string  photo)
		{
			EntityLink = link;
			EntityName = title;
			Date = date;
			Video = new Video(){Link =EntityLink, Title = EntityName,Image = photo};
		}

	    [DataMember]
		public string EntityName { get; set; }

		[DataMember]
		public string EntityLink { get; set; }

		[DataMember]
		public Video Video { get; set; }

		[DataMember]
		public DateTime Date { get; set; }

	    /// <summary>
	    /// A Trailer from the parameterless constructor fails this check until name, link and a
	    /// date later than DateTime.MinValue are all set.
	    /// </summary>
	    public bool IsValidated()
	    {
	        return !EntityName.IsNullOrEmpty() && !EntityLink.IsNullOrEmpty() && Date > DateTime.MinValue;
	    }
    }

    /// <summary>
    /// The KnownType attributes let the data-contract serializer read and write Film, Cinema,
    /// Series and Person values where a CommonEntity is declared.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(Film))]
    [KnownType(typeof(Cinema))]
    [KnownType(typeof(Series))]
    [KnownType(typeof(Person))]
    [BsonIgnoreExtraElements]
    public class CommonEntity : Data
    {
        public CommonEntity()
        {
            ExtraNames = new List<string>();
        }

        [DataMember]
        public string Link { get; set; }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public List<string> ExtraNames { get; set; }

        [DataMember]
        public CriticsFromComments CriticsFromComments { get; set; }

        public override string GetName()
        {
            // Decodes only the "&amp;" entity. Other HTML entities in Name are left as they are,
            // and a null Name throws.
            return Name.Replace("&amp;","&");
        }

        public override string GetLink()
        {
            return Link;
        }
    }

    [Serializable]
    [DataContract]
    public class ContributionMoviesCategory : IEquatable<ContributionMoviesCategory>
    {
        public ContributionMoviesCategory()
        {
            Movies = new List<ContributionMoviesItem>();
            ExtraNames = new List<string>();
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<string> ExtraNames { get; set; }
        [DataMember]
        public string Searcheable { get; set; }

        [DataMember]
        public List<ContributionMoviesItem> Movies { get; set; }

        public bool Equals(ContributionMoviesCategory other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Equality is by Name only, and so is the hash code, so the HashSet in
            // ContributionMoviesProvider keeps one category per name.
            return string.Equals(Name, other.Name);
        }

        /// <summary>
        /// A null Name hashes to 0, consistent with string.Equals treating two null names as equal.
        /// </summary>
        public override int GetHashCode()
        {
            return Name?.GetHashCode() ?? 0;
        }
    }

    [Serializable]
    [DataContract]
    public class ContributionMoviesProvider : Data
    {
        public ContributionMoviesProvider()
        {
            Categories = new HashSet<ContributionMoviesCategory>();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime UpdateDate { get; set; }

        [DataMember]
        public HashSet<ContributionMoviesCategory> Categories { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ContributionMoviesItem : IEquatable<ContributionMoviesItem>
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Year { get; set; }

        /// <summary>
        /// Compares Name only. A null Name on this instance throws, while a null other.Name just
        /// gives false.
        /// </summary>
        public bool Equals(ContributionMoviesItem other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Name.Equals(other.Name);
        }
    }

    [Serializable]
	[DataContract]
	public class Botperuserinconversationdata
	{
		[DataMember]
		public string DialogState { get; set; }

	}

    [Serializable]
    [DataContract]
    public class UserContactsSystem
    {
        public UserContactsSystem()
        {
            Users = new List<string>();
            SharedItems = new List<UserPropagatedItems>();
            NotifiedItems = new List<UserPropagatedItems>();
            ProposedItems = new List<UserPropagatedItems>();
            BookedItems = new UserBookedItems();
            AskAdviceItems = new List<UserPropagatedItems>();
        }

        /// <summary>
        /// Shared lookup behind the four Aready*Movie checks. It returns false for a null or empty
        /// list, an unknown user or no recorded movies. SingleOrDefault would throw if one user id
        /// appeared twice, which AddPropagedMovie never causes.
        /// </summary>
        private bool AreadyPropagedMovie(List<UserPropagatedItems> list, string userId, string urlMovie)
        {
            if(list==null || !list.Any()) return false;
            var user = list.SingleOrDefault(a => a.UserId == userId);
            if (user == null) return false;
            if (user.MoviesShared == null || !user.MoviesShared.Any()) return false;
            return user.MoviesShared.Any(a => a.Url == urlMovie);
        }

        public bool AreadySharedMovie(string userId, string urlMovie)
        {
            return AreadyPropagedMovie(SharedItems, userId, urlMovie);
        }

        public bool AreadyNotifiedMovie(string userId, string urlMovie)
        {
            return AreadyPropagedMovie(NotifiedItems, userId, urlMovie);
        }

        public bool AreadyProposedMovie(string userId, string urlMovie)
        {
            return AreadyPropagedMovie(ProposedItems, userId, urlMovie);
        }

        public bool AreadyAskAdviceMovie(string userId, string urlMovie)
        {
            return AreadyPropagedMovie(AskAdviceItems, userId, urlMovie);
        }

        public void AddSharedMovies(string userId, string urlMovie, UserPropagatedItemState state)
        {
            // Assigning inside the argument makes the property hold the same non-null list that
            // AddPropagedMovie then mutates. A null list is replaced rather than passed on.
            AddPropagedMovie(SharedItems = SharedItems ?? new List<UserPropagatedItems>(), userId, urlMovie,state);
        }

        public void AddNotifiedMovie(string userId, string urlMovie, UserPropagatedItemState state)
        {
            AddPropagedMovie(NotifiedItems = NotifiedItems ?? new List<UserPropagatedItems>(), userId, urlMovie,state);
        }

        public void AddProposedMovie(string userId, string urlMovie, UserPropagatedItemState state)
        {
            AddPropagedMovie(ProposedItems = ProposedItems ?? new List<UserPropagatedItems>(), userId, urlMovie,state);
        }

        public void AddAskAdviceMovie(string userId, string urlMovie, UserPropagatedItemState state)
        {
            AddPropagedMovie(AskAdviceItems = AskAdviceItems ?? new List<UserPropagatedItems>(), userId, urlMovie, state);
        }

        /// <summary>
        /// Upsert keyed by user id, then by URL. The first call for user "u1" with URL "m" creates
        /// an entry and appends it to the list. A repeat with "m" changes nothing, and a call with
        /// "n" adds to the existing entry's MoviesShared.
        /// </summary>
        private void AddPropagedMovie(List<UserPropagatedItems> list, string userId, string urlMovie, UserPropagatedItemState state)
        {
            AddUser(userId);

            var userContact = list.SingleOrDefault(a => a.UserId == userId);
            if (userContact == null)
            {
                userContact = new UserPropagatedItems();
                userContact.UserId = userId;
            }

            // A URL already recorded keeps its original state; the new state is not applied.
            if (userContact.MoviesShared.All(a => a.Url != urlMovie))
                userContact.MoviesShared.Add(new UserPropagatedItem {Url = urlMovie, State =  state});

            // Only a newly created entry is appended. An existing entry was changed in place and
            // is already in the list.
            if (list.All(a => a.UserId != userId)) list.Add(userContact);
        }

        public void AddUser(string userid)
        {
            if (Users == null) Users = new List<string>();
            // Users stays free of duplicates, so RemoveUser's single List.Remove removes the only
            // copy.
            if (Users.All(a => a != userid)) Users.Add(userid);
        }

        public void RemoveUser(string userid)
        {
           if (Users == null || !Users.Any()) return;
           if (Users.Any(a => a == userid)) Users.Remove(userid); 
        }


        /// <summary>
        /// Registers every contact as a user, then upserts by Url. A new URL is stored as the given
        /// object itself. An existing booking gets its Time, Contacts and Seance overwritten, while
        /// its own Sate is left as it was.
        /// </summary>
        public void AddBookedItem(MovieProjectedBooked movieProjected, UserPropagatedItemState state)
        {
            movieProjected.Contacts.ForEach(AddUser);

            if (BookedItems == null) BookedItems = new UserBookedItems();
            if (BookedItems.Movies == null) BookedItems.Movies = new List<MovieProjectedBooked>();

            var item = BookedItems.Movies.SingleOrDefault(a => a.Url == movieProjected.Url);
            if (item == null)
            {
                BookedItems.Movies.Add(movieProjected);
            }
            else
            {
                item.Time = movieProjected.Time;
                item.Contacts = movieProjected.Contacts;
                item.Seance = movieProjected.Seance;
            }
        }
        /// <summary>
        /// Throws unless the id is already in Users. It guards the update and remove paths, which
        /// unlike the Add paths never register users.
        /// </summary>
        private void CheckIfUserExist(string userid)
        {
            if (Users.All(a => a != userid))
                throw new Exception($"user with id {userid} doesn't exist");
        }
        /// <summary>
        /// True when any booking has the same Url. A null BookedItems or Movies list gives false.
        /// </summary>
        public bool AreadyBookedMovie(MovieProjectedBooked movieProjected, UserPropagatedItemState state)
        {
            var item = BookedItems?.Movies?.SingleOrDefault(a => a.Url == movieProjected.Url);
            return item != null;
        }

        /// <summary>
        /// Every contact must already be a user, or the first unknown one throws before anything
        /// changes. The method then returns silently when there is no booking list, and throws when
        /// no booking has this Url.
        /// </summary>
        public void UpdateSeanceBookedItem(MovieProjectedBooked movieProjected)
        {
            movieProjected.Contacts.ForEach(CheckIfUserExist);

            if (BookedItems?.Movies == null) return;

            var item = BookedItems.Movies.SingleOrDefault(a => a.Url == movieProjected.Url);
            if (item == null)
                throw new Exception($"movie with url {movieProjected.Url} doesn't exist");

            item.Seance = movieProjected.Seance;
            // The stored time is moved two hours later than the one passed in; an 18:00 input is
            // stored as 20:00. AddBookedItem stores Time unchanged.
            item.Time = movieProjected.Time.AddHours(2);
            item.Contacts = movieProjected.Contacts;
        }

        public void RemoveBookedItem(string userid,string urlmovie)
        {
            // Only the calling user's existence is checked. The booking itself is shared, so
            // removal deletes it for every contact.
            CheckIfUserExist(userid);

            if (BookedItems?.Movies == null) return;

            var item = BookedItems.Movies.SingleOrDefault(a => a.Url == urlmovie);
            if (item == null)
                throw new Exception($"movie with url {urlmovie} doesn't exist");
            // RemoveAll clears every booking with this Url. With the upsert in AddBookedItem there
            // is at most one.
            BookedItems.Movies.RemoveAll(a=>a.Url == urlmovie);
        }

        [DataMember]
        public List<UserPropagatedItems> SharedItems { get; set; }
        [DataMember]
        public List<UserPropagatedItems> NotifiedItems { get; set; }
        [DataMember]
        public List<UserPropagatedItems> ProposedItems { get; set; }
        [DataMember]
        public List<UserPropagatedItems> AskAdviceItems { get; set; }
        [DataMember]
        public UserBookedItems BookedItems { get; set; }
        [DataMember]
        public List<string> Users { get; set; }
    }

    [DataContract]
	public class UserBookedItems
	{
		public UserBookedItems()
		{
			Movies = new List<MovieProjectedBooked>();
		}

		[DataMember]
		public List<MovieProjectedBooked> Movies { get; set; }
	}

    [Serializable]
    [DataContract]
    public class MovieProjectedBooked
    {
        public MovieProjectedBooked()
        {
            Contacts = new List<string>();
        }

        [DataMember]
        public string Url { get; set; }
        [DataMember]
        public DateTime Time { get; set; }
        [DataMember]
        public UserPropagatedItemState Sate { get; set; }
        [DataMember]
        public UserSeanceChoosed Seance { get; set; }
        [DataMember]
        public List<string> Contacts { get; set; }

        /// <summary>
        /// Returns "aujourd'hui " with a trailing space when Time falls on the local current date.
        /// Otherwise it returns the weekday, day number and month name in fr-FR.
        /// </summary>
        public string GetDateToWatch()
        {
            return Time.Date != DateTime.Now.Date ? Time.ToString("dddd dd MMMM",System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR")) : "aujourd'hui ";
        }

        /// <summary>
        /// A booking qualifies when its date is set and not after today's Paris date, and its
        /// seance exists and has not been notified. The seance hour must also be later than the
        /// local hour minus two. For "20:30" the hour is 20: at 19h, 20 &gt; 17 gives true, and at
        /// 23h, 20 &gt; 21 gives false.
        /// </summary>
        public bool IsReadyToNotify()
        {
            if(Time <= DateTime.MinValue || Time.Date > Utility.ParisDateTime(DateTime.Now).Date)
                return false;

            if (Seance == null) return false;
            if (Seance.IsNotified) return false;
            var split = Seance.Seance.Split(new[] { ":" }, StringSplitOptions.None);
            // Split always returns at least one element, so this guard never fires. A non-numeric
            // first part makes int.Parse throw.
            if (!split.Any()) return false;

            var hour = int.Parse(split[0]);
            return hour > DateTime.Now.Hour-2;
        }


        public bool BookedDateIsPast()
        {
            // Compares the booking date with tomorrow's Paris date, so today's bookings count as
            // past and tomorrow's do not.
            return Time <= DateTime.MinValue ? false : Time.Date < Utility.ParisDateTime(DateTime.Now.AddDays(1)).Date;
        }
    }

    /// <summary>
    /// The seance a user picked for a booking: room, format and time. The two flags only move from
    /// false to true, through their setter methods.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserSeanceChoosed
    {
        [DataMember]
        public string Room { get; set; }
        [DataMember]
        public string Format { get; set; }
        [DataMember]
        public string Seance { get; set; }
        public string GetSeance()
        {
            // Builds French text, for example "Salle 3 au format VF à 20:30".
            return $"{Room} au format {Format} à {Seance}";
        }
        [DataMember]
        public bool IsNotified { get; set; }

        [DataMember]
        public bool IsNotifiedAfterBooked { get; set; } 

        public void SetNotifiedState()
        {
            IsNotified = true;
        }

        public void SetNotifiedAfterBooked()
        {
            IsNotifiedAfterBooked = true;
        }
    }

    [DataContract]
    public class UserPropagatedItem
    {
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public UserPropagatedItemState State { get; set; }
    }
    /// <summary>
    /// Per-user record of propagated items. Within UserContactsSystem only MoviesShared is read or
    /// written.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserPropagatedItems
    {
        public UserPropagatedItems()
        {
            MoviesShared = new List<UserPropagatedItem>();
            SeriesShared = new List<UserPropagatedItem>();
            EmissionsShared = new List<UserPropagatedItem>();
        }

        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public List<UserPropagatedItem> MoviesShared { get; set; }
        [DataMember]
        public List<UserPropagatedItem> SeriesShared { get; set; }
        [DataMember]
        public List<UserPropagatedItem> EmissionsShared { get; set; }

    }

    [Serializable]
    [DataContract]
    public class Conversation
    {
        [DataMember]
        public ConversationType Type { get; set; }
        [DataMember]
        public DateTime CreatedDate { get; set; }
        [DataMember]
        public ConversationParticipantType From { get; set; }
        [DataMember]
        public ConversationParticipantType To { get; set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public UserInfo UserInfo { get; set; }
    }

    [DataContract]
    public class UserInfo
    {
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Photo { get; set; }
        [DataMember]
        public string Link { get; set; }
    }

    /// <summary>
    /// Base for liked elements: a degree, a pattern and a free comment.
    /// </summary>
    [DataContract]
    public class ElementBaseLiked:IAddableToUserElements
    {
        [DataMember]
        public int Degree { get; set; }
        [DataMember]
        public string Pattern { get; set; }
        [DataMember]
        public string Comment { get; set; }      
    }

    [Serializable]
    [DataContract]
    public class ElementLiked : ElementBaseLiked, IElementLiked
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Image { get; set; }

        /// <summary>
        /// Exact match only, so degree 3 does not satisfy a request for 2.
        /// </summary>
        public bool HasThisDegree(int degree)
        {
            return Degree == degree;
        }

        public string GetName()
        {
            return Name;
        }
    }
}
