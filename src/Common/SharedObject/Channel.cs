using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    /// <summary>
    /// Inherits the ObjectId key from Data but overrides none of its Get methods, so they return
    /// the placeholder text.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Channel : Data
    {
        /// <summary>
        /// Nom de la chaine de telvision
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Lien de la chaine de telvision
        /// </summary>
        [DataMember]
        public string Link { get; set; }

        /// <summary>
        /// Liens du logo de la chaine
        /// </summary>
        [DataMember]
        public string Logo { get; set; }
    }
}
