using System.Runtime.Serialization;

namespace Common.SharedObject
{
    /// <summary>
    /// Note choices offered to the user; members use EnumMember.
    /// </summary>
    [DataContract]
    public enum NoteOptionsChoiceType
    {
        [EnumMember]
        Monumental,
        [EnumMember]
        Excellent,
        [EnumMember]
        ItGoes,
        [EnumMember]
        Bad,
        [EnumMember]
        Mediocre
    }
}
