/*
 * Names the two news providers, Allocine and CommeauCinema.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum NewsProviderType
    {
        [EnumMember]
        Allocine,
        [EnumMember]
        CommeauCinema
    }
}
