/*
 * Holds one article with its HTML content, images, dates and the people, series and movies it
 * cites, stored as a Data document. The parameterless constructor starts each list empty except
 * Facebook, which stays null. IsValidated decides whether an article is usable: it needs a link, a
 * title, content and at least one image. GetImage and GetLink replace the Data placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Common.SharedObject.User;
using CineBot.Utilities;
using MongoDB.Bson.Serialization.Attributes;

namespace Common.SharedObject
{
    [DataContract]
    public class News : Data, IRssParserModel
    {
        /// <summary>
        /// Facebook is not created here, so it stays null until it is assigned.
        /// </summary>
        public News()
        {
            Images = new List<string>();
            Persons = new List<PersonBase>();
            Series = new List<FilmBase>();
            Movies = new List<FilmBase>();
            Instagrams = new List<string>();
            Twitters = new List<string>();
        }

        [DataMember]
        public NewsType Type { get; set; }

        [DataMember]
        public string Link { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Contenu HTML de l'article
        /// </summary>
        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public string DisqusLink { get; set; }

        /// <summary>
        /// Liste des images contenus dans l'article
        /// </summary>
        [DataMember]
        public List<string> Images { get; set; }

        /// <summary>
        /// Liste des acteurs cités dans l'article
        /// </summary>
        [DataMember]
        public List<PersonBase> Persons { get; set; }

        /// <summary>
        /// Liste des series cités dans l'article
        /// </summary>
        [DataMember]
        public List<FilmBase> Series { get; set; }

        /// <summary>
        /// Liste des films cités dans l'article
        /// </summary>
        [DataMember]
        public List<FilmBase> Movies { get; set; }

        [DataMember]
        public NewsProviderType Provider { get; set; }

        [DataMember]
        public List<string> Instagrams { get; set; }

        [DataMember]
        public List<string> Twitters { get; set; }

        [DataMember]
        public List<string> Facebook { get; set; }

        /// <summary>
        /// Constructeur d'une nouvelle
        /// </summary>
        public News(string link, string title, string content, List<string> images, DateTime date,
            List<PersonBase> persons)
        {
            // There is no this() call, so Series, Movies, Instagrams, Twitters and Facebook stay
            // null on this path. The images and persons arguments are stored as passed, even when
            // they are null.
            Link = link;
            Title = title;
            Images = images;
            Date = date;
            Content = content;
            Persons = persons;
        }

        /// <summary>
        /// Si une nouvelle est valide
        /// </summary>
        public bool IsValidated()
        {
            // Images must be non-null and hold at least one entry, so an article with a link,
            // title and content but no image is rejected.
            return
                !Link.IsNullOrEmpty() &&
                !Title.IsNullOrEmpty() &&
                !Content.IsNullOrEmpty() &&
                (Images != null && Images.Any());
        }

        public override string GetImage()
        {
            // An article without images falls back to a fixed placeholder image. Otherwise the
            // first entry is returned unchecked, so it can itself be null or empty.
            if (Images == null || !Images.Any()) return "http://bot.service.example/Images/no-photo.png";
            return Images.FirstOrDefault();
        }

        public override string GetLink()
        {
            return Link;
        }
    }
}
