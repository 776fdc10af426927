/*
 * Serializable summary of one opinion category for a movie: the category, a percentage, and one
 * item per distinct sentence with how often it was given.
 */
using System;
using System.Collections.Generic;

namespace Common.SharedObject
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class OpinionsOnMovie
    {
        public OpinionsOnMovie()
        {
            Items = new List<OpinionsOnMovieItem>();
        }

        [System.Runtime.Serialization.DataMember]
        public MovieOpinionEnum Type { get; set; }

        /// <summary>
        /// Set by CriticsFromCommentsFactory to the sum of every item's NumberOfPerson divided by
        /// the total number of commentators, times 100.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public double Poucentage { get; set; }


        [System.Runtime.Serialization.DataMember]
        public List<OpinionsOnMovieItem> Items { get; set; }
    }



   [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class OpinionsOnMovieItem
    {
        [System.Runtime.Serialization.DataMember]
        public int NumberOfPerson { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Sentence { get; set; }
    }
}
