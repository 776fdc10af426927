/*
 * Describes one DVD offer for a title, with its link, seller, date and price, serialized as a data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class Dvd
    {
        [DataMember]
        public string link { get; set; }

        [DataMember]
        public string Seller { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public double Price { get; set; }
    }
}
