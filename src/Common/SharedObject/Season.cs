/*
 * Models a series season and its episodes. A Season holds its episodes plus videos, photos,
 * actors, directors, producers and DVD and VOD offers, and its constructor creates all of these as
 * empty lists. Data-contract deserialization skips constructors, so a list missing from the
 * payload stays null. Episode carries only its name, position, production date, duration and link.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject.User;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class Episode 
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Position { get; set; }

        [DataMember]
        public System.DateTime ProductionDate { get; set; }

        [DataMember]
        public int Duration { get; set; }

        [DataMember]
        public string Link { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Season 
    {
        public Season()
        {
            Episodes = new List<Episode>();
            Videos = new List<Video>();
            Photos = new List<Photo>();
            Actors = new List<Actor>();
            Directors = new List<Director>();
            Producers = new List<Producer>();

            Dvds = new List<Dvd>();
            Vods = new List<Vod>();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Note { get; set; }

        [DataMember]
        public long Notants { get; set; }

        /// <summary>
        /// ProductionYear and ProductionDate are separate values, and nothing in this class keeps
        /// them consistent.
        /// </summary>
        [DataMember]
        public int ProductionYear { get; set; }

        [DataMember]
        public System.DateTime ProductionDate { get; set; }

        [DataMember]
        public List<Episode> Episodes { get; set; }

        [DataMember]
        public int Position { get; set; }

        [DataMember]
        public string Link { get; set; }

        [DataMember]
        public List<Video> Videos { get; set; }

        [DataMember]
        public List<Photo> Photos { get; set; }

        [DataMember]
        public List<Actor> Actors { get; set; }

        [DataMember]
        public List<Director> Directors { get; set; }

        [DataMember]
        public List<Producer> Producers { get; set; }

        [DataMember]
        public List<Dvd> Dvds { get; set; }

        [DataMember]
        public List<Vod> Vods { get; set; }

        /// <summary>
        /// Episodes must be non-null here. For example, Name "Season 1" with 10 episodes gives
        /// "Season 1 - 10 episodes".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1} episodes", Name, Episodes.Count);
        }
    }
}
