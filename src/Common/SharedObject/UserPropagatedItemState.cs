/*
 * Names a propagated item's state, with none first as the default value 0.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    [Serializable]
    public enum UserPropagatedItemState
    {
        [EnumMember]
        none,
        [EnumMember]
        received,
        [EnumMember]
        sent
    }
}
