/*
 * Names the sources that set a movie reminder, with explicit values. None is -1 and the sources
 * run 0 to 6, so an unset field's 0 means RemindMustToSeeSource.
 */
using System.Runtime.Serialization;
using Common.SharedObject.User;

namespace Common.SharedObject
{
    [DataContract]
    public enum UserMovieToRemindSetterType
    {
        [EnumMember]
        None = -1,
        [EnumMember]
        RemindMustToSeeSource = 0,
        [EnumMember]
        ToWatchReportSource = 1,
        [EnumMember]
        FavoriteMovieSource = 2,
        [EnumMember]
        SharedMovieSource = 3,
        [EnumMember]
        ConsultedMovieSource = 4,
        [EnumMember]
        NotifiedMovieSource = 5,
        [EnumMember]
        OnDisplayMovieSource = 6
    }
}
