using System;
using System.Runtime.Serialization;

namespace Common.SharedObject.User
{
    /// <summary>
    /// Base of every crew member; the KnownType list lets WCF send these subtypes where a
    /// PersonBase is declared.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof (Creator))]
    [KnownType(typeof (Writer))]
    [KnownType(typeof (Producer))]
    [KnownType(typeof (Director))]
    [KnownType(typeof (Actor))]
    public class PersonBase : Data, IEquatable<PersonBase>, ISearchedResult
    {
        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Photo { get; set; }

        [DataMember]
        public string Link { get; set; }

        public override string GetName()
        {
            return FullName;
        }

        public override string GetLink()
        {
            return Link;
        }

        public override string GetImage()
        {
            return this.Photo;
        }

        /// <summary>
        /// Two people are equal when their FullName matches, even when the other fields differ;
        /// the hash code follows FullName, so hashed collections keep one of them.
        /// </summary>
        public bool Equals(PersonBase other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(FullName, other.FullName);
        }

        public override int GetHashCode()
        {
            return FullName?.GetHashCode() ?? 0;
        }
    }
}
