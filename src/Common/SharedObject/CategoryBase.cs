/*
 * Category record whose Name alone drives both sorting and equality. CompareTo orders categories
 * by ordinal comparison of Name, and Equals compares Name only. Description, Date and Link are
 * carried for serialization and play no part in either.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract(Namespace ="")]
    public class CategoryBase : Data, IComparable, IEquatable<CategoryBase>
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public string Link { get; set; }

        /// <summary>
        /// A null argument returns 1, so this instance sorts after null. A non-CategoryBase
        /// argument throws. Ordinal comparison is case-sensitive: "Z" sorts before "a".
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;
            var resum = obj as CategoryBase;
            if (resum == null)
                throw new Exception("Exception occur when object try cast to CategoryResum.");

            return String.Compare(Name, resum.Name, StringComparison.Ordinal);
        }

        public bool Equals(CategoryBase other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Name.Equals(other.Name);
        }
    }
}
