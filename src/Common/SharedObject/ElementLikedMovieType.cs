using System.Runtime.Serialization;

namespace Common.SharedObject
{
    /// <summary>
    /// Status a user gives a movie; members use EnumMember without a value, so names stay as
    /// written.
    /// </summary>
    [DataContract]
    public enum ElementLikedMovieType
    {
        /// <summary>
        /// Names like MustToSee and AreadySeen are serialized as written; renaming them changes the
        /// contract.
        /// </summary>
        [EnumMember]
        MustToSee,
        [EnumMember]
        ToSeeMaybe,
        [EnumMember]
        NotInterested,
        [EnumMember]
        NotInterestedArchived,
        [EnumMember]
        AreadySeen,
        [EnumMember]
        AlreadySeenAndMyFavorite,
        [EnumMember]
        AlreadySeenAnLoved,
        [EnumMember]
        AlreadySeenAndLiked,
        [EnumMember]
        NotReallyLike,
        [EnumMember]
        SeenAndHated,
        [EnumMember]
        Archived,
        [EnumMember]
        Proposed,
        [EnumMember]
        MustToSeeInTheater,
        [EnumMember]
        AskForAdvice
    }
}
