/*
 * Models one filmography group: a FilmographyType that holds a list of child entries, each with a
 * label kind, value, year, film and note.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Common.SharedObject.Filmography
{
    [Serializable]
    [DataContract]
    public class FilmographyItem
    {
        /// <summary>
        /// Starts Children as an empty list. Data contract deserialization skips constructors, so a
        /// deserialized item's Children comes only from the data.
        /// </summary>
        public FilmographyItem()
        {
            this.Children = new List<FilmographyItemChild>();
        }

        [DataMember]
        public FilmographyType Type { get; set; }

        [DataMember]
        public List<FilmographyItemChild> Children { get; set; }
    }

    [Serializable]
    [DataContract]
    public class FilmographyItemChild
    {
        [DataMember]
        public FilmographyChildLabelType LabelType { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public FilmBase Film { get; set; }

        [DataMember]
        public double Note { get; set; }
    }
}
