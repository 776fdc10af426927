/*
 * Extends a category with an element count, which ToString shows after the name, e.g. "Drama -
 * 12".
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject.Category
{
    [Serializable]
    [DataContract]
    public class CategoryResum : CategoryBase, IEquatable<CategoryBase>
    {
        [DataMember]
        public long ElementsNumber { get; set; }

        public override string ToString()
        {
            return $"{Name} - {ElementsNumber}";
        }
    }
}
