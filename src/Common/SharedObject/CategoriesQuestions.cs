/*
 * Holds one shared, fixed map from French genre keywords to the French phrases shown for them.
 * Some phrases add a second line of example titles after "\n".
 */
using System.Collections.Generic;

namespace Common.SharedObject
{
    public class CategoriesQuestions 
    {
        /// <summary>
        /// Created on the first read of Instance, then reused.
        /// </summary>
        private static CategoriesQuestions _instance;

        /// <summary>
        /// The public setter and the mutable dictionary let any caller change the map for every
        /// other user of Instance.
        /// </summary>
        public Dictionary<string, string> Entities { get; set; }

        public static CategoriesQuestions Instance => _instance ?? (_instance = new CategoriesQuestions());

        private CategoriesQuestions()
        {
            // Keys are lowercase and keep their accents, and the default comparer is case- and
            // accent-sensitive, so "comédie" matches while "Comedie" does not.
            Entities = new Dictionary<string, string>
            {
                {"action", "les films d'action"},
                {"comédie", "les films de comédie"},
                {"romance", "les films de romance"},
                {"science fiction", "les films de science fiction"},
                {"fantastique", "les films fantastiques \n (ex. Harry Potter, seigneur des anneaux)"},
                {"drame", "les films de type drame"},
                {"animation", "les films d'animation"},
                {"aventure", "les films d'aventure \n (ex. Pirates des Caraïbes)"},
                {"biopic", "les films de type biopic \n (ex. Steve Jobs, Le Discours d'un roi)"},
                {"espionnage", "les films d'espionnage \n (ex: James Bond, Mission impossible)"},
                {"famille", "les films de type famille \n (ex: Zootopie)"},
                {"péplum", "les films de type péplum \n (ex: Gladiator,Exodus: Gods and Kings,Troie)"},
                {"epouvante-horreur", "les films de type epouvante-horreur \n (ex: Exorcisme, Conjuring)"},
                {"guerre", "les films de guerre \n (ex: Inglourious Basterds)"},
                {"musical", "les films sur la musique"}
            };

        }
    }

}
