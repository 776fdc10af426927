/*
 * Models a stored query with its element, popularity and position. QuestionOnTagMovies adds a list
 * of sample Cinema entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public class Question : Data
    {
        [DataMember]
        public string Element { get; set; }
        [DataMember]
        public string Query { get; set; }
        [DataMember]
        public long Popularity { get; set; }
        [DataMember]
        public long Position { get; set; }
    }

    [DataContract]
    public class QuestionOnTagMovies : Question
    {
        /// <summary>
        /// Samples starts empty so callers can add to it directly.
        /// </summary>
        public QuestionOnTagMovies()
        {
            Samples = new List<Cinema>();
        }

        [DataMember]
        public List<Cinema> Samples { get; set; }
    }
}
