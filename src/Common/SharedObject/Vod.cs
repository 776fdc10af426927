/*
 * Holds the link for a Vod entry as its only data member.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class Vod
    {
        [DataMember]
        public string Link { get; set; }
    }
}
