/*
 * Tracks favorite-movie subscriptions as two string lists, subscribers and subscriptions, each
 * with add, remove and membership checks. A subscription system wraps them and creates the holder
 * when it is constructed. Every method tolerates a null list, because DataContractSerializer
 * builds objects without running their constructors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Common.SharedObject
{

    [DataContract]
    public class FavoritesMoviesSubscribtion
    {
        public FavoritesMoviesSubscribtion()
        {
            Subscribers=new List<string>();
            Subscriptions = new List<string>();    
        }


        #region  subscribers
        
        [DataMember]
        public List<string> Subscribers { get; set; } 

        [DataMember]
        public List<string> Subscriptions { get; set; }

        public void AddSubscriber(string email)
        {

            if (Subscribers == null)
                Subscribers = new List<string>();

            // Adds only when no equal string is present, using exact case-sensitive comparison, so
            // repeated calls leave a single entry.
            if (Subscribers.All(a => a != email))
                Subscribers.Add(email);
        }


        public void RemoveSubscriber(string email)
        {
            if (Subscribers == null)
                return;

            // Removes the first matching entry; an email that is not in the list is ignored.
            Subscribers.Remove(email);
        }

        public void AddSubscriptions(string email)
        {

            // Same rule as AddSubscriber, applied to the subscriptions list.
            if (Subscriptions == null)
                Subscriptions = new List<string>();

            if (Subscriptions.All(a => a != email))
                Subscriptions.Add(email);
        }


        public void RemoveSubscriptions(string email)
        {
            if (Subscriptions == null)
                return;

            Subscriptions.Remove(email);
        }





        public bool AreadySubscribe(string email)
        {

            // A null list is replaced with an empty one before returning false, so this check also
            // initializes the list.
            if (Subscribers == null)
            {
                Subscribers = new List<string>();
                return false;
            }

            return Subscribers.Any(a => a == email);
        }


        public bool AreadySubscription(string email)
        {

            if (Subscriptions == null)
            {
                Subscriptions = new List<string>();
                return false;
            }

            return Subscriptions.Any(a => a == email);
        }
        #endregion
    }


    [DataContract]
    public class SubscribtionSystem
    {
        public SubscribtionSystem()
        {
            FavoritesMovies = new FavoritesMoviesSubscribtion();
        }


        [DataMember]
        public FavoritesMoviesSubscribtion FavoritesMovies { get; set; }
    }

}
