/*
 * Names the filmography roles, with implicit values 0 to 5. A second namespace adds the label
 * kinds Job and Role used by filmography children.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    [Flags]
    public enum FilmographyType
    {
        [EnumMember]
        Director,
        [EnumMember]
        Actor,
        [EnumMember]
        ScriptWriter,
        [EnumMember]
        Producer,
        [EnumMember]
        Music,
        Participant
    }
}

namespace Common.SharedObject.Filmography
{
    [DataContract]
    public enum FilmographyChildLabelType
    {
        [EnumMember]
        Job,
        [EnumMember]
        Role
    }
}
