/*
 * Names four persistable cinema listing kinds with fixed values 0 to 3, so CinemaAll is the
 * default.
 */
using System.Runtime.Serialization;

namespace Common
{
    [DataContract]
    public enum CinemaPersistType
    {
        [EnumMember]
        CinemaAll = 0,
        [EnumMember]
        CinemaAlwaysShowing = 1,
        [EnumMember]
        CinemaReleasesOfTheWeek = 2,
        [EnumMember]
        CinemaNext = 3
    }
}
