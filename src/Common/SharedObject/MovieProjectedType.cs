/*
 * Names how a movie is projected; None comes last, so the default value 0 is ThisWeek.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum MovieProjectedType
    {
        [EnumMember]
        ThisWeek,
        [EnumMember]
        AlwaysProjected,
        [EnumMember]
        MostConsulted,
        [EnumMember]
        None
    }
}
