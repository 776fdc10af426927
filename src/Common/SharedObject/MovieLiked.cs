/*
 * Holds one user's liked-movie records and their ratings in serializable form. A MovieLiked ties a
 * FilmBase to the user's roles and to a MovieLikedEvaluatePack of rated items, and the average of
 * those items gives the note shown to the user. Pattern strings hold a record's state as the name
 * of an ElementLikedMovieType value. MoviesSystemLiked keeps one user's list of MovieLiked,
 * selects records by pattern, degree or position, and counts how often the favourite-movies
 * question was asked. Location is a plain latitude and longitude pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MoreLinq;


namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class MovieLiked : ElementBaseLiked, IMovieLikable, IAddableToUserElements
    {
        /// <summary>
        /// Both lists start filled, so GetRoles and IsVoted work on a fresh instance, and the
        /// creation and update stamps get the same instant.
        /// </summary>
        public MovieLiked()
        {
            Roles = new List<RoleLiked>();
            LocalCritics = new MovieLikedEvaluatePack();
            CreateDate = UpdatedDate = DateTime.Now;
        }

        [DataMember]
        public FilmBase Movie { get; set; }

        [DataMember]
        public List<RoleLiked> Roles { get; set; }

        [DataMember]
        public MovieLikedEvaluatePack LocalCritics { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public DateTime UpdatedDate { get; set; }

        public bool IsVoted()
        {
            return LocalCritics.IsVoted();
        }


        /// <summary>
        /// The explicit implementation lets IMovieLikable callers read the film as IFilmBase, while
        /// the serialized property keeps the concrete FilmBase.
        /// </summary>
        IFilmBase IMovieLikable.Movie
        {
            get { return Movie; }
        }


        public string GetLink()
        {
            return Movie.Link;
        }

        public List<RoleLiked> GetRoles()
        {
            return Roles;
        }

        public void Archive()
        {
            // Archiving only rewrites Pattern and removes nothing. Queries that filter on a
            // pattern, such as GetFavoritesMovies and GetMoviesToWatch, stop returning the record.
            Pattern = ElementLikedMovieType.Archived.ToString();
        }


        public bool HasLocalNote()
        {
            // Any average whose absolute value is at most 1e-10 counts as no note. A pack with no
            // items averages 0, so it has no note.
            return LocalCritics != null && Math.Abs(LocalCritics.GetGlobalNote()) > 0.0000000001;
        
        }

        public string GetYourNotePresentation()
        {
            // The cast truncates rather than rounds. Items rated 4 and 5 average 4.5 and display
            // as "Votre note : 4/5".
            return !HasLocalNote() ? string.Empty : String.Format(@"Votre note : {0}/5", (int)LocalCritics.GetGlobalNote());
        }
    }



    [DataContract]
    public class MovieLikedEvaluatePack
    {
        public MovieLikedEvaluatePack()
        {
            Elements = new List<MovieItemLiked>();
        }

        [DataMember]
        public List<MovieItemLiked> Elements { get; set; }

        [DataMember]
        public EvaluateElementType Type { get; set; }

        public bool IsVoted()
        {
            // Only items of the General type count as a vote; other rated items leave this false.
            return Elements.Any(a => a.Type == EvaluateElementType.General);
        }

        public double GetGlobalNote()
        {
            // An empty or null list gives 0, which avoids dividing by a count of zero.
            if (Elements == null || !Elements.Any())
                return 0;
            var sum = Elements.Sum(a => a.Degree);
            // The average covers every item whatever its Type. The cast forces floating division,
            // so degrees 3, 4 and 4 give 11/3, about 3.67.
            return (double)sum / Elements.Count;
        }
    }

    [DataContract]
    public class MovieItemLiked : ElementBaseLiked
    {
        [DataMember]
        public EvaluateElementType Type { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Location
    {
        [DataMember]
        public double Lat { get; set; }
        [DataMember]
        public double Lng { get; set; }
    }

    [Serializable]
    [DataContract]
    public class MoviesSystemLiked :ElementsSystemLikedBase,IRelaunchableElement
    {
        public MoviesSystemLiked()
        {
            Elements = new List<MovieLiked>();
        }

        /// <summary>
        /// Parent is excluded from serialization, so a deserialized instance has no parent until
        /// one is assigned again.
        /// </summary>
        public MoviesSystemLiked(UserConversations parent):this()
        {
            Parent = parent;
        }

        [IgnoreDataMember]
        public UserConversations Parent { get; set; }


        [DataMember]
        public List<MovieLiked> Elements { get; set; }


        public List<string> GetLinks(int degree=-1)
        {
            // A degree of -1 means no threshold; any other value keeps elements whose Degree is at
            // least that value. With degrees 5, 4 and 2 and a degree of 4, the first two links are
            // returned.
            var pertinentElemenst = Elements.Where(a => degree == -1 || a.Degree >= degree);

            var ret = new List<string>();
            if (pertinentElemenst.Any())
            {
                ret = pertinentElemenst.Select(a => a.Movie.Link).ToList();
            }

            return ret;
        }


        public bool HasLastElements(int count,ElementLikedMovieType type)
        {
            // This is true only when the list is non-empty and each of the last count elements has
            // the given pattern. A count larger than the list checks every element, and a count of
            // 0 gives true for any non-empty list.
            return Elements.Any() &&  Elements.TakeLast(count).All( a=>a.Pattern == type.ToString());
        }


        #region Questions

        [DataMember]
        public int FavoritesMoviesQuestionCount { get; set; }

        public void IncreaseFavoritesMoviesQuestionCount()
        {
            FavoritesMoviesQuestionCount++;
        }

        public bool FavoritesMoviesQuestionIsClosed()
        {
            // Counts 1 to 3 mean the question was asked and is still open; the fourth ask closes
            // it. ToRePushAsk is therefore true only for counts 1, 2 and 3.
            return FavoritesMoviesQuestionCount > 3;
        }

        public bool FavoritesMoviesQuestionAreadyAsked()
        {
            return FavoritesMoviesQuestionCount > 0;
        }

        public List<MovieLiked> GetFavoritesMovies()
        {
            // Newest update comes first, so the most recently changed favourite leads the list.
            return Elements.Where(a => a.Pattern == ElementLikedMovieType.AlreadySeenAndMyFavorite.ToString()).OrderByDescending(a=>a.UpdatedDate).ToList();
        }

        public List<MovieLiked> GetMoviesToWatch()
        {
            return Elements.Where(a => a.Pattern == ElementLikedMovieType.MustToSee.ToString()).ToList();
        }


        public void RemoveElement(MovieLiked element)
        {
            // Records match by movie link, so every record for that film is removed, not only the
            // given instance.
            Elements.RemoveAll(a => a.GetLink() == element.GetLink());
        }

        public bool ToRePushAsk()
        {
            return FavoritesMoviesQuestionAreadyAsked() && !FavoritesMoviesQuestionIsClosed();
        }
        #endregion
    }
}
