using System.Runtime.Serialization;

namespace Common.SharedObject
{
    /// <summary>
    /// Note choices offered to the user; members use DataMember, not EnumMember.
    /// </summary>
    [DataContract]
    public enum NoteOptionsChoiceType
    {
        [DataMember]
        Monumental,
        [DataMember]
        Excellent,
        [DataMember]
        ItGoes,
        [DataMember]
        Bad,
        [DataMember]
        Mediocre
    }
}
