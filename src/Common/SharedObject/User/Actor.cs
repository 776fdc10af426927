/*
 * Models an actor as a person with a role and an evaluation.
 */
using System;
using System.Runtime.Serialization;
using MongoDB.Bson;

namespace Common.SharedObject.User
{
    [Serializable]
    [DataContract]
    public class Actor : PersonBase
    {
        /// <summary>
        /// Creates EvaluateElement up front, so a newly built actor already has an evaluation to
        /// fill in.
        /// </summary>
        public Actor()
        {
            EvaluateElement = new EvaluateElement();
        }

        [DataMember]
        public string Role { get; set; }

        [DataMember]
        public EvaluateElement EvaluateElement { get; set; }
    }
}
