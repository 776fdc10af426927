/*
 * Names movie opinions from Excellent to Bad, with None first as the default value 0.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum MovieOpinionEnum
    {
        [EnumMember]
        None,
        [EnumMember]
        Excellent,
        [EnumMember]
        JustGood,
        [EnumMember]
        Bad
    }
}
