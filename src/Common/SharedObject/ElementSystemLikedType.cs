/*
 * Names the two kinds of system liked element: Category and TagForMovies.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public enum ElementSystemLikedType
    {
        [EnumMember]
        Category,
        [EnumMember]
        TagForMovies
    }
}
