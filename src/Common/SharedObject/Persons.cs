/*
 * Data contracts for people a user liked, each with a degree and a pattern, plus a holder that
 * adds a list of them to the shared update-date and last-asked state.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject.User;

namespace Common.SharedObject
{
    [DataContract]
    public class PersonLiked : PersonBase,IAddableToUserElements
    {
        [DataMember]
        public int Degree { get; set; }

        [DataMember]
        public string Pattern { get; set; }
    }



    [DataContract]
    public class PersonsSystemLiked : ElementsSystemLikedBase
    {
        public PersonsSystemLiked()
        {
            Elements = new List<PersonLiked>();
        }

        [DataMember]
        public List<PersonLiked> Elements { get; set; }
    }
}
