using System.Runtime.Serialization;

namespace Common.SharedObject
{
    /// <summary>
    /// Steps of a movie reminder.
    /// </summary>
    [DataContract]
    public enum UserMovieToRemindStatus
    {
        /// <summary>
        /// On vient juste de créer le element UserMovieToRemind
        /// </summary>
        [EnumMember] ReadyToActivate,

        /// <summary>
        /// Le rappel a bien été activé par l'utilisateur 
        /// </summary>
        [EnumMember] Activated,
        /// <summary>
        /// Le rappel est prêt a être envoyé a l'utilisateur
        /// </summary>
        [EnumMember] ReadyToRemind,
        /// <summary>
        /// Suggéré a l'utilisateur par le moteur de recherche
        /// </summary>
        [EnumMember] Suggested,
        /// <summary>
        /// Le film est en cours de projection 
        /// </summary>
        [EnumMember] Wacthing,
        /// <summary>
        /// Le film a été montré et vu 
        /// </summary>
        [EnumMember] Wacthed,
        /// <summary>
        /// Ferme le rappel au film
        /// </summary>
        [EnumMember] Closed
    }
}
