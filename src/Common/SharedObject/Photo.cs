using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    public class Photo : IEquatable<Photo>
    {
        /// <summary>
        /// Lien vers l'image
        /// </summary>
        [DataMember]
        public string Link { get; set; }

        /// <summary>
        /// Lien vers l'image
        /// </summary>
        [DataMember]
        public string Image { get; set; }

        /// <summary>
        /// Largeur de l'image
        /// </summary>
        [DataMember]
        public int Width { get; set; }

        /// <summary>
        /// Hauteur de l'image
        /// </summary>
        [DataMember]
        public int Height { get; set; }

        /// <summary>
        /// Longueur de l'image
        /// </summary>
        [DataMember]
        public int Length { get; set; }

        /// <summary>
        /// Date de l'image
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Type de l'image
        /// </summary>
        [DataMember]
        public PhotoType Type { get; set; }

        #region "Implementation de l'interface IEquatable<Photo>"
        /// <summary>
        /// Comparaison d'Objet de type Photo
        /// </summary>
        public bool Equals(Photo other)
        {
            // Two photos are equal when their Image links match; Link, size, date and type are
            // ignored.
            if (other == null) return false;
            // No == operator is defined, so this compares references.
            if (this == other) return true;

            return string.Equals(Image, other.Image);
        }

        public override int GetHashCode()
        {
            return Image?.GetHashCode() ?? 0;
        }
        #endregion
    }
}
