/*
 * Adds a title and link to Data for films and series. GetLink returns that Link instead of the
 * base placeholder text.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class FilmBase : Data, IFilmBase
    {
        /// <summary>
        /// Titre du cine/series
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Link { get; set; }


        public override string GetLink()
        {
            return Link;
        }
    }
}
