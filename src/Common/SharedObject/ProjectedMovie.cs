/*
 * Pairs a movie link with its projection type. The entry is valid only when the link is not empty
 * and the type is not None.
 */
using System.Runtime.Serialization;
using CineBot.Utilities;

namespace Common.SharedObject
{
    [DataContract]
    public class ProjectedMovie : Data, IRssParserModel
    {
        [DataMember]
        public string Link { get; set; }

        [DataMember]
        public MovieProjectedType Type { get; set; }

        /// <summary>
        /// None is the default, so an entry built without arguments fails IsValidated until Type is
        /// set.
        /// </summary>
        public ProjectedMovie()
        {
            Type = MovieProjectedType.None;
        }

        public ProjectedMovie(string link, MovieProjectedType type)
        {
            Link = link;
            Type = type;
        }

        public bool IsValidated()
        {
            return !Link.IsNullOrEmpty() && Type != MovieProjectedType.None;
        }
    }
}
