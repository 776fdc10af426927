using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject.User;
using MongoDB.Bson.Serialization.Attributes;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    [BsonIgnoreExtraElements]
    public class Series : Film, IComparable
    {
        /// <summary>
        /// Runs after the Film constructor, which already set Photos; this replaces it with a new
        /// empty list.
        /// </summary>
        public Series()
        {
            Creators = new List<Creator>();
            Seasons = new List<Season>();
            Channels = new List<Channel>();
            Photos = new List<Photo>();
        }



        /// <summary>
        /// Liste des createurs de la serie
        /// </summary>
        [DataMember]
        public List<Creator> Creators { get; set; }

        /// <summary>
        /// Status de la serie
        /// </summary>
        [DataMember]
        public FilmStatus Status { get; set; }

        /// <summary>
        /// Format de la creation de la seire
        /// </summary>
        [DataMember]
        public string Format { get; set; }

        /// <summary>
        /// Listes des saisons
        /// </summary>
        [DataMember]
        public List<Season> Seasons { get; set; }

        /// <summary>
        /// Listes des chaines
        /// </summary>
        [DataMember]
        public List<Channel> Channels { get; set; }

        /// <summary>
        /// Orders series by Name with ordinal, case-sensitive comparison, so 'Z' sorts before 'a'.
        /// A null argument sorts first, and any argument that is not a Series throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            Series s = obj as Series;

            if (s == null)
                throw new Exception(
                    $"Exception occur when object try cast to {this.GetType()}.");

            return string.Compare(this.Name, s.Name, StringComparison.Ordinal);
        }
    }
}
