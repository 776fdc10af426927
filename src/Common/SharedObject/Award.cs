/*
 * Data-contract types for awards. The abstract Award carries a name and edition number and has two
 * kinds. AwardForPerson lists AwardItem entries that each point to a FilmBase. AwardForFilm lists
 * AwardForFilmItem entries that each point to a PersonBase. Objects built with new start with an
 * empty Items list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public abstract class Award : Data
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int EditionNumber { get; set; }
    }

    [DataContract]
    [System.Serializable]
    public class AwardForPerson : Award
    {
        public AwardForPerson()
        {
            Items = new List<AwardItem>();
        }

        [DataMember]
        public List<AwardItem> Items { get; set; }
    }

    [DataContract]
    public class AwardForFilm : Award
    {
        public AwardForFilm()
        {
            Items = new List<AwardForFilmItem>();
        }
     
        [DataMember]
        public List<AwardForFilmItem> Items { get; set; }
    }

    [DataContract]
    public class AwardForFilmItem
    {
        public AwardForFilmItem()
        {

        }

        [DataMember]
        public User.PersonBase Film { get; set; }

        /// <summary>
        /// Status and Value describe this entry's result within the award.
        /// </summary>
        [DataMember]
        public AwardType Status { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// Unlike AwardForFilmItem, this entry type derives from Data.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class AwardItem : Data
    {
        [DataMember]
        public FilmBase Film { get; set; }
        [DataMember]
        public AwardType Status { get; set; }
        [DataMember]
        public string Value { get; set; }

        public AwardItem()
        {
        }
    }

}
