/*
 * Names photo kinds, with poster as 0 and so the default.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    [System.Flags]
    public enum PhotoType
    {
        [EnumMember]
        poster = 0,
        [EnumMember]
        image = 1
    }
}
