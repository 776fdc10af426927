/*
 * Names the kinds of conversation participant: FacebookUser, CineBot, MicrosoftEmulatorBot or
 * Skype.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum ConversationParticipantType
    {
        [EnumMember]
        FacebookUser,
        [EnumMember]
        CineBot,
        [EnumMember]
        MicrosoftEmulatorBot,
        [EnumMember]
        Skype
    }
}
