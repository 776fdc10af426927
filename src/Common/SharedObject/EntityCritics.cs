/*
 * Serializable critic of one movie by one commentator: a movie link, an opinion category, a note,
 * a date and free-text sentences. CriticsFromCommentsFactory later groups and counts these
 * sentences.
 */
using System;
using System.Collections.Generic;
using Common.SharedObject.User;

namespace Common.SharedObject
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class EntityCritics
    {
        public EntityCritics()
        {
            // Sentences starts empty so callers can add to it at once; the data contract
            // serializer does not run this constructor, so a deserialized instance gets only what
            // the stored data holds.
            Sentences = new List<string>();
        }

        [System.Runtime.Serialization.DataMember]
        public string MovieLink { get; set; }

        [System.Runtime.Serialization.DataMember]
        public MovieOpinionEnum Opinion { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<string> Sentences { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime Date { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double Note { get; set; }
    }
}
