/*
 * Holds a conversation's liked elements along with the asking state inherited from the base class:
 * when the state was last updated and which element was last asked. The ask methods read that
 * state to decide whether a question may be asked, or asked again. GetElements and HasElements
 * filter the list by a degree that each element checks for itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class ElementsSystemLiked :ElementsSystemLikedBase, IElementsSystemLiked, IRelaunchableElement
    {
        public ElementsSystemLiked()
        {
            Elements = new List<ElementLiked>();
        }

        public ElementsSystemLiked(UserConversations parent):this()
        {
            Parent = parent;
        }


        /// <summary>
        /// Back-reference to the owning conversations; it is excluded from the data contract, so
        /// serialization does not carry it.
        /// </summary>
        [IgnoreDataMember]
        public  UserConversations  Parent { get; set; }


        [DataMember]
        public List<ElementLiked> Elements { get; set; }

    

        [DataMember]
        public int IterationRevival { get; set; }


        public bool AreadyAsked()
        {
            return !String.IsNullOrEmpty(LastAskedElement);
        }

        public bool CanAskIt()
        {
            // A last-asked value of "end" blocks further asking, even though AreadyAsked still
            // returns true.
            return !String.IsNullOrEmpty(LastAskedElement) && LastAskedElement != "end";
        }

        public bool ToRePushAsk()
        {
            // MinValue means the state was never updated. Days counts whole days only, so an
            // update 3 days 23 hours ago gives 3 and is not yet old enough to re-ask.
            return (UpdateDate != DateTime.MinValue && (DateTime.Now - UpdateDate).Days > 3 && CanAskIt());
        }

        public List<string> GetElements(int degree, List<string> tagsToRemoves = null)
        {
            var pertinentElements = Elements.Where(a => a.HasThisDegree(degree));
            // A null exclusion list skips filtering; otherwise any element whose name equals an
            // excluded tag is dropped.
            return tagsToRemoves != null
                    ? pertinentElements.Where(a => tagsToRemoves.All(b => b != a.Name)).Select(a => a.Name).ToList()
                    : pertinentElements.Select(a => a.Name).ToList();
        }


        public List<string> GetElements(List<int> degrees)
        {
            return Elements.Where(a => degrees.Any(b=>a.HasThisDegree(b) )).Select(a => a.Name).ToList();
        }

        public bool HasElements(int degree)
        {
            return Elements.Any(a => a.HasThisDegree(degree));
        }
    }

    [DataContract]
    public class ElementsSystemLikedBase
    {
        [DataMember]
        public DateTime UpdateDate { get; set; }

        [DataMember]
        public string LastAskedElement { get; set; }

    }
}
