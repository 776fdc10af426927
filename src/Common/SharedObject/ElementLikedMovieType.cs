using System.Runtime.Serialization;

namespace Common.SharedObject
{
    /// <summary>
    /// Status a user gives a movie; members use DataMember, not EnumMember, so names stay as
    /// written.
    /// </summary>
    [DataContract]
    public enum ElementLikedMovieType
    {
        /// <summary>
        /// Names like MustToSee and AreadySeen are serialized as written; renaming them changes the
        /// contract.
        /// </summary>
        [DataMember]
        MustToSee,
        [DataMember]
        ToSeeMaybe,
        [DataMember]
        NotInterested,
        [DataMember]
        NotInterestedArchived,
        [DataMember]
        AreadySeen,
        [DataMember]
        AlreadySeenAndMyFavorite,
        [DataMember]
        AlreadySeenAnLoved,
        [DataMember]
        AlreadySeenAndLiked,
        [DataMember]
        NotReallyLike,
        [DataMember]
        SeenAndHated,
        [DataMember]
        Archived,
        [DataMember]
        Proposed,
        [DataMember]
        MustToSeeInTheater,
        [DataMember]
        AskForAdvice
    }
}
