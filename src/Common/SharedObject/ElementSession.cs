/*
 * Serializable record of one session element: the parent request it belongs to, a step number, a
 * true/false state and the element's kind.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject
{

    [DataContract]
    public class ElementSession
    {
        [DataMember]
        public string ParentRequest { get; set; }


        [DataMember]
        public int Step { get; set; }

        [DataMember]
        public bool State { get; set; }


        [DataMember]
        public ElementSessionType ElementType { get; set; }
    }
}
