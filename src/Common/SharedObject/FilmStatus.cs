/*
 * Gives flag values for a film's production state; 1 and 2 combine into 3.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    [Flags]
    public enum FilmStatus
    {
        [EnumMember]
        InProduction = 1,
        [EnumMember]
        ProductionCompleted = 2,
    }
}
