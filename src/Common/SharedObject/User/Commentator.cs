/*
 * Models a commentator as a person with a Critics list, which stays null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson;

namespace Common.SharedObject.User
{
    [Serializable]
    [DataContract]
    public class Commentator : PersonBase
    {
        [DataMember]
        public List<EntityCritics> Critics { get; set; }
    }
}
