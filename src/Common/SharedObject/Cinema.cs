/*
 * Cinema-release film with screening days, plus the date rules and presentation text built from
 * it. ReleaseDate feeds three recency checks with different windows. Photo and Photos give the
 * promotional image, which is also what GetImage returns. Notes, directors, actors and categories
 * are joined into a French text block. GetMovieDefaultPresentation prefers the external-notes text
 * and falls back to the assembled presentation when there are no notes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using CineBot.Utilities;
using Common.SharedObject.User;
using MongoDB.Bson.Serialization.Attributes;

namespace Common.SharedObject
{
    [Serializable]
    [BsonIgnoreExtraElements]
    [DataContract]
    public class Cinema : Film, IMovieSuggestable, IMovieLikable, IDeliverElement
    {
        public Cinema()
        {
            ProjectingDays = new List<ProjectingDay>();
        }

        [DataMember]
        public DateTime ReleaseDate { get; set; }
        [DataMember]
        public int SeanceNumber { get; set; }
        [DataMember]
        public List<ProjectingDay> ProjectingDays { get; set; }

        public IFilmBase Movie => new FilmBase {Link = Link, Name = Name};


        public override string GetImage()
        {
            return GetPromotionalPhoto();
        }

        /// <summary>
        /// True once the release is more than 7 days before local now. This can overlap with
        /// AlwaysProjected, which covers the last two months, so a film released three weeks ago
        /// satisfies both.
        /// </summary>
        public bool AreadyProjected()
        {
            return ReleaseDate < DateTime.Now.AddDays(-7);
        }

        public bool AlwaysProjected()
        {
            return ReleaseDate > DateTime.Now.AddMonths(-2);
        }

        public bool HasMinSpectatorNote(int note)
        {
            return SpectatorNote >= note;
        }

        public bool HasActor(string link)
        {
            return Actors.Any(a => a.Link == link);
        }

        public List<RoleLiked> GetRoles()
        {
            return Actors.Select(a => new RoleLiked {Person = a, Role = a.Role}).ToList();
        }

        /// <summary>
        /// Unlike the two checks above, "now" here is converted through Utility.GetDateTime with
        /// the given time zone id. The window is 40 days, so a film released 39 days ago still
        /// counts.
        /// </summary>
        public bool IsActuallyProjected()
        {
            return ReleaseDate > Utility.GetDateTime(DateTime.Now, "Romance Standard Time").AddDays(-40);
        }

        public string GetPromotionalPhoto()
        {
            // A non-empty Photo wins. Otherwise the first entry of Photos supplies the image, and
            // empty Photos yields an empty string.
            if (!Photo.IsNullOrEmpty()) return Photo;
            return !Photos.Any() ? string.Empty : Photos.FirstOrDefault().Image;
        }

        public string GetNoteSentence()
        {
            if (ExternalNotes == null || !ExternalNotes.Any()) return string.Empty;

            var sentence = string.Empty;
            // Each note adds one "Site : Note" line ending in a newline, so two notes produce two
            // lines and a trailing newline.
            ExternalNotes.ForEach(note =>
            {
                sentence += $"{note.Site} : {note.Note}\n";
            });
            
            return sentence;
        }

        public string GetMoviePresentationSentence()
        {
            var directorname = Directors.Any() ? Directors.FirstOrDefault().FullName : string.Empty;
            var directorname2 = (!string.IsNullOrEmpty(directorname)) ? $"\nFilm de {directorname}" : string.Empty;

            // The Any guard is needed because Aggregate throws on an empty sequence. Three actors
            // A, B, C join as "A ; B ; C".
            var actorsname = Actors.Any() ? Actors.Select(a => a.FullName).Aggregate((a, b) => a + " ; " + b) : string.Empty;
            var actorsname2 = (!string.IsNullOrEmpty(actorsname)) ? $"\nAvec {actorsname}" : string.Empty;

            var categoriesname = Categories.Any() ? Categories.Select(a => a.Name).Aggregate((a, b) => a + " ; " + b) : string.Empty;
            var categoriesname2 = (!string.IsNullOrEmpty(categoriesname)) ? $"\nGenre : {categoriesname} " : string.Empty;

            // Each part after the note already starts with a newline or is empty. The spaces
            // between placeholders therefore remain even when a part is empty.
            return $"{GetAllocineNoteSentence()} {categoriesname2} {directorname2} {actorsname2}";
        }


        /// <summary>
        /// Returns empty when an external note's site already contains "allociné" (lower-cased), so
        /// the rating is not shown twice. It also returns empty when SpectatorNote is effectively
        /// zero. Otherwise a note of 3.5 prints as "AlloCiné : 3,5/5" with a decimal comma.
        /// </summary>
        private string GetAllocineNoteSentence()
        {
            if ((ExternalNotes != null && ExternalNotes.Any(a => a.Site.ToLower().Contains("allociné"))) ||
                Math.Abs(SpectatorNote) < 1e-08) return string.Empty;

            return $"AlloCiné : {(SpectatorNote.ToString(CultureInfo.InvariantCulture)).Replace(".", ",")}/5";
        }

        public string GetMovieDefaultPresentation()
        {
            // GetNoteSentence is computed twice, once for the test and once for the result.
            return !GetNoteSentence().IsNullOrEmpty() ? GetNoteSentence() : GetMoviePresentationSentence();
        }
    }
}
