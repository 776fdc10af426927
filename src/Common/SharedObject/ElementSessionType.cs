/*
 * Lists the kinds of session step a user can be in, from movie favorites and watch lists to
 * sharing, invitations, advice and comments.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum ElementSessionType
    {
        /// <summary>
        /// None comes first, so it has value 0 and is what any unset field holds. The other members
        /// take implicit values in declaration order, so inserting one shifts the numbers of all
        /// members after it.
        /// </summary>
        [EnumMember]
        None,
        [EnumMember]
        AddMovieToFavorite,
        [EnumMember]
        AddMovieToWatch,
        [EnumMember]
        Actor,
        [EnumMember]
        Serie,
        [EnumMember]
        Emission,
        [EnumMember]
        Email,
        [EnumMember]
        ShareMovie,
        [EnumMember]
        ViewFavoritesContactMovies,
        [EnumMember]
        ViewMoviesToWatchByContact,
        [EnumMember]
        ProposeMovie,
        [EnumMember]
        InviteContactToWatchMovie,
        [EnumMember]
        SpecificDateToWatchMovieInTheater,
        [EnumMember]
        ChooseMovieAndSpecificDateToWatchInTheater,
        [EnumMember]
        AskAdviceForMovieAtContact,
        [EnumMember]
        ViewContactsNote,
        [EnumMember]
        CommentMovie
    }
}
