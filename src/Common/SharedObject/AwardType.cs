/*
 * Marks an award as appointed (0, the default) or won (1).
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum AwardType
    {
        [EnumMember]
        appointed = 0,
        [EnumMember]
        won = 1
    }
}
