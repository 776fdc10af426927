/*
 * Describes one video entry: title, link, date, VideoType, image, a TimeSpan time and a view
 * count, each exposed as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class Video
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Link { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public VideoType Type { get; set; }
        [DataMember]
        public string Image { get; set; }
        [DataMember]
        public TimeSpan Time { get; set; }
        [DataMember]
        public int ViewNumber { get; set; }
    }
}
