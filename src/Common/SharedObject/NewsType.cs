/*
 * Names the news categories; None comes last, so an unset value 0 means Shooting, not None.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum NewsType
    {
        [EnumMember]
        Shooting,
        [EnumMember]
        Stars,
        [EnumMember]
        BoxOffice,
        [EnumMember]
        ProgrammTV,
        [EnumMember]
        Unusual,
        [EnumMember]
        None
    }
}
