using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CineBot.Utilities;
using Common.SharedObject.User;
using MongoDB.Bson.Serialization.Attributes;
using MoreLinq;

namespace Common.SharedObject
{
    /// <summary>
    /// BsonIgnoreExtraElements lets stored documents with fields this class lacks load without
    /// error.
    /// </summary>
    [Serializable]
    [BsonIgnoreExtraElements]
    [DataContract]
    [KnownType(typeof(Cinema))]
    [KnownType(typeof(Series))]
    public class Film : CommonEntity
    {
        /// <summary>
        /// Every list and LocalCritics start non-null so the helpers below can enumerate them
        /// without checks; SpectatorCritics stays null. The data contract serializer does not run
        /// constructors, so a deserialized instance gets only what the data holds.
        /// </summary>
        public Film()
        {
            Categories = new List<CategoryBase>();
            Photos = new List<Photo>();
            Videos = new List<Video>();
            Directors = new List<Director>();
            Actors = new List<Actor>();
            Writers = new List<Writer>();
            Producers = new List<Producer>();
            ArtisticDirectors = new List<ArtisticDirector>();
            ArtisticSupervisors = new List<ArtisticSupervisor>();
            CastingDirectors = new List<CastingDirector>();
            ChiefEditors = new List<ChiefEditor>();
            PhotographicDirectors = new List<PhotographicDirector>();
            ProductionDesigners = new List<ProductionDesigner>();
            Wardrobes = new List<Wardrobe>();
            ExtraNames = new List<string>();
            Tags = new List<string>();
            Awards = new List<AwardForFilm>();
            LocalCritics = new EvaluatePack();
            ExternalNotes = new List<ExternalNote>();
        }

        /// <summary>
        /// Poster de cine/series
        /// </summary>
        [DataMember]
        public string Photo { get; set; }

        /// <summary>
        /// Nationalité des cine/series
        /// </summary>
        [DataMember]
        public string Nationality { get; set; }

        /// <summary>
        /// Pres note du cine/serie
        /// </summary>
        [DataMember]
        public double PressNote { get; set; }

        /// <summary>
        /// Note spectateur des cine/series
        /// </summary>
        [DataMember]
        public double SpectatorNote { get; set; }

        /// <summary>
        /// Synopsis des cine/series
        /// </summary>
        [DataMember]
        public string Synopsis { get; set; }

        /// <summary>
        /// Listes des photos des cine/series
        /// </summary>
        [DataMember]
        public List<Photo> Photos { get; set; }

        /// <summary>
        /// Liste des videos du cine/series
        /// </summary>
        [DataMember]
        public List<Video> Videos { get; set; }

        /// <summary>
        /// Liste des realisateurs des cine/series
        /// </summary>
        [DataMember]
        public List<Director> Directors { get; set; }

        /// <summary>
        /// Liste des acteurs des cine/series
        /// </summary>
        [DataMember]
        public List<Actor> Actors { get; set; }

        /// <summary>
        /// Liste des categories des cine/series
        /// </summary>
        [DataMember]
        public List<CategoryBase> Categories { get; set; }

        /// <summary>
        /// Liste des Scenarios Auteurs du film
        /// </summary>
        [DataMember]
        public List<Writer> Writers { get; set; }

        /// <summary>
        /// Liste des Producteurs du film
        /// </summary>
        [DataMember]
        public List<Producer> Producers { get; set; }

        [DataMember]
        public List<ArtisticDirector> ArtisticDirectors { get; set; }

        [DataMember]
        public List<ArtisticSupervisor> ArtisticSupervisors { get; set; }

        [DataMember]
        public List<CastingDirector> CastingDirectors { get; set; }

        [DataMember]
        public List<ChiefEditor> ChiefEditors { get; set; }

        [DataMember]
        public List<PhotographicDirector> PhotographicDirectors { get; set; }

        [DataMember]
        public List<ProductionDesigner> ProductionDesigners { get; set; }

        [DataMember]
        public List<Wardrobe> Wardrobes { get; set; }

        /// <summary>
        /// Liste de tags des films
        /// </summary>
        [DataMember]
        public List<string> Tags { get; set; }

        [DataMember]
        public SpectatorCritics SpectatorCritics { get; set; }

        [DataMember]
        public List<AwardForFilm> Awards { get; set; }

        [DataMember]
        public EvaluatePack LocalCritics { get; set; }

        [DataMember]
        public List<ExternalNote> ExternalNotes { get; set; }

        /// <summary>
        /// Retourne l'URL de l'image bannniere du cine/series
        /// </summary>
        /// <returns>Returns the Url to a cineSeries Photo</returns>
        public override string GetImage()
        {
            // The Photo poster field, which is null until set.
            return Photo;
        }

        /// <summary>
        /// Builds one new AwardForFilm for each award that has an item with the given status,
        /// holding only those items; the award's other fields are not copied. Award order is kept,
        /// and an award with no match is skipped.
        /// </summary>
        public List<AwardForFilm> GetAward(AwardType type)
        {
            List<AwardForFilm> awards = new List<AwardForFilm>();

            Awards.Where(a => a.Items.Any(b => b.Status == type))
                .ForEach(b =>
                {
                    AwardForFilm award = new AwardForFilm();

                    b.Items.Where(a => a.Status == type).ForEach(c => { award.Items.Add(c); });

                    awards.Add(award);
                });

            return awards;
        }

        public string GetTagChainNames()
        {
            // Each tag before the last is quoted once. Example: tags a, b, c give 'a', 'b' et c. A
            // single tag is returned on its own; an empty list gives null.
            return (Tags.Count > 1)
                ? string.Join(", ", Tags.Take(Tags.Count - 1).Select(a => "'" + a + "'")) + " et " +
                  Tags.Last()
                : Tags.FirstOrDefault();
        }

        public override string GetLink()
        {
            return Link;
        }

        public List<string> GetCategories()
        {
            // Never returns null; an empty category list gives an empty list.
            return Categories.Any() ? Categories.Select(a => a.Name).ToList() : new List<string>();
        }

        public List<string> GetTags()
        {
            // Returns the live list, not a copy, so changes made by the caller alter Tags.
            return Tags;
        }

        public bool HasPromotionalPhoto()
        {
            // True only when the Photo poster field is non-empty; the Photos list is not
            // consulted.
            return !Photo.IsNullOrEmpty();
        }
    }
}
