/*
 * Stores a person's profile, with name, photo, crafts, birth details, biography, rating,
 * filmography and awards, plus sets of photos, videos, DVDs and VODs. The constructor starts every
 * collection empty so callers can add to them without null checks. Data-contract deserialization
 * skips constructors, so a collection missing from the payload stays null. GetImage picks the
 * picture shown for the person: Photo first, then a promotional photo, then an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;
using CineBot.Utilities;
using Common.SharedObject.Filmography;
using Common.SharedObject.User;
using MongoDB.Bson.Serialization.Attributes;

namespace Common.SharedObject
{
    /// <summary>
    /// Stored documents with fields this class lacks still load, because those fields are ignored.
    /// </summary>
    [Serializable]
    [BsonIgnoreExtraElements]
    [DataContract]
    public class Person : CommonEntity
    {
        public Person()
        {
            Crafts = new List<string>();
            Awards = new List<AwardForPerson>();
            Filmography = new List<FilmographyItem>();
            BestMovies = new List<FilmBase>();
            // HashSet<Photo> uses Photo's equality, which compares only Image, so adding a second
            // photo with the same Image leaves the set unchanged.
            MoviePhotos = new HashSet<Photo>();
            PromotionalPhotos = new HashSet<Photo>();
            SeriesPhotos = new HashSet<Photo>();
            InterviewVideos = new HashSet<Video>();
            ReportsVideos = new HashSet<Video>();
            SeriesVideos = new HashSet<Video>();
            EmissionVideos = new HashSet<Video>();
            MoviesVideos = new HashSet<Video>();
            // Dvd defines no equality of its own, so this set drops only a second add of the very
            // same instance.
            Dvds = new HashSet<Dvd>();
            Vods = new HashSet<Vod>();
        }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string Photo { get; set; }

        [DataMember]
        public List<string> Crafts { get; set; }

        [DataMember]
        public string Nationality { get; set; }

        [DataMember]
        public DateTime Birth { get; set; }

        [DataMember]
        public string BirthChaine { get; set; }

        [DataMember]
        public string BirthLocation { get; set; }

        [DataMember]
        public List<AwardForPerson> Awards { get; set; }

        [DataMember]
        public string Biography { get; set; }

        [DataMember]
        public double Note { get; set; }

        [DataMember]
        public int NoteNumber { get; set; }

        [DataMember]
        public List<FilmographyItem> Filmography { get; set; }

        [DataMember]
        public List<FilmBase> BestMovies { get; set; }

        [DataMember]
        public HashSet<Photo> MoviePhotos { get; set; }

        [DataMember]
        public HashSet<Photo> PromotionalPhotos { get; set; }

        [DataMember]
        public HashSet<Photo> SeriesPhotos { get; set; }

        [DataMember]
        public HashSet<Video> InterviewVideos { get; set; }

        [DataMember]
        public HashSet<Video> EmissionVideos { get; set; }

        [DataMember]
        public HashSet<Video> MoviesVideos { get; set; }

        [DataMember]
        public HashSet<Video> ReportsVideos { get; set; }

        [DataMember]
        public HashSet<Video> SeriesVideos { get; set; }

        [DataMember]
        public HashSet<Dvd> Dvds { get; set; }

        [DataMember]
        public HashSet<Vod> Vods { get; set; }

        public override string GetImage()
        {
            if (!this.Photo.IsNullOrEmpty())
                return this.Photo;

            // A HashSet has no guaranteed order, so which promotional photo comes first is not
            // fixed.
            var photo = PromotionalPhotos.FirstOrDefault();

            // The result is an empty string when there is no photo, and null when the chosen photo
            // has no Image.
            return photo != null ? photo.Image : string.Empty;
        }
    }
}
