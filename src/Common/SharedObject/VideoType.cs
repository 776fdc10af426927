/*
 * Names video kinds with fixed values 0 to 3, with teaser as the default.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    [System.Flags]
    public enum VideoType
    {
        [EnumMember]
        teaser = 0,
        [EnumMember]
        trailer = 1,
        [EnumMember]
        emission = 2,
        [EnumMember]
        extract = 3
    }
}
