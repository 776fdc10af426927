/*
 * A liked role that pairs an actor with the name of the role played; Actor is a read-only alias of
 * Person and is not itself a data member.
 */
using System;
using System.Runtime.Serialization;
using Common.SharedObject.User;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class RoleLiked : ElementBaseLiked, IRoleLiked,IActorLiked
    {

        public Common.SharedObject.User.Actor Actor
        {
            get { return Person; }
        }


        [DataMember]
        public Common.SharedObject.User.Actor Person { get; set; }

        [DataMember]
        public string Role { get; set; }


    }
}
