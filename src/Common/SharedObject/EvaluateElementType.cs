/*
 * Names the aspects a movie can be evaluated on, with General first as the default.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum EvaluateElementType
    {
        [EnumMember]
        General,
        [EnumMember]
        Scenario,
        [EnumMember]
        ActionEffect,
        [EnumMember]
        SpecialEffects,
        [EnumMember]
        ActorGames
    }
}
