/*
 * Keeps a sender's most recent conversations for one provider type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class ProviderConversations
    {
        public ProviderConversations()
        {
            Conversations = new List<Conversation>();
        }

        public ProviderConversations(string senderId) : this()
        {
            SenderId = senderId;
        }

        [DataMember]
        public ProviderConversationType ProviderType { get; set; }

        [DataMember]
        public string SenderId { get; set; }

        [DataMember]
        public List<Conversation> Conversations { get; set; }


        public void Add(Conversation conversation)
        {
            Conversations.Add(conversation);
            // Sorts newest first by CreatedDate and keeps at most ten, replacing the list; a
            // conversation older than the ten newest is dropped right after being added.
            Conversations = Conversations.OrderByDescending(o => o.CreatedDate).Take(10).ToList();
        }
    }
}
