using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public class EvaluatePack
    {
        public EvaluatePack()
        {
            EvaluateElements = new List<EvaluateElement>();
        }

        [DataMember] 
        public List<EvaluateElement> EvaluateElements { get; set; }

        /// <summary>
        /// Mean of all item notes across every element, each item weighing the same. Example: one
        /// element with notes 4 and 2 and another with 3 gives 9 / 3 = 3. A null or empty element
        /// list, or elements with no items, give 0.
        /// </summary>
        public double GetGlobalNote()
        {
            double note = 0;

            if(EvaluateElements == null || !EvaluateElements.Any(a => a.Items.Any()))
                return note;

            EvaluateElements.ForEach(item => { item.Items.ForEach(line => { note += line.Note; }); });

            return (note / EvaluateElements.Sum(a => a.Items.Count));
        }
    }

    [DataContract]
    public class EvaluateElement
    {
        public EvaluateElement()
        {
            Items = new List<EvaluateItem>();
        }

        [DataMember] 
        public List<EvaluateItem> Items { get; set; }

        [DataMember]
        public EvaluateElementType Type { get; set; }
    }

    [DataContract]
    public class EvaluateItem
    {
        [DataMember] 
        public double Note { get; set; }

        [DataMember] 
        public string Noter { get; set; }

        [DataMember] 
        public string Comment { get; set; }

        /// <summary>
        /// Private but still a data member, so it is serialized while code outside this class
        /// cannot read it.
        /// </summary>
        [DataMember]
        private DateTime Date { get; set; }
    }


    [DataContract]
    public class RoleEvaluateItem : EvaluateItem
    {
        [DataMember]
        public string ActorUrl { get; set; }
    }

    [DataContract]
    public class ExternalNote
    {
        [DataMember]
        public string Site { get; set; }

        [DataMember]
        public string Note { get; set; }
    }
}
