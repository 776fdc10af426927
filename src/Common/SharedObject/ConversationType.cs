/*
 * Names conversation kinds; its only member, Message, has value 0.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public enum ConversationType
    {
        [EnumMember]
        Message
    }
}
