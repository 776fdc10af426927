/*
 * Takes one IUserSuggestable at construction and keeps it in a private field, with Build as a
 * parameterless entry point that returns nothing.
 */
using Common.SharedObject;
using Evrifen.Common;

namespace Evrifen.Common
{
    public class MovieFromMonumentalActorFactory
    {
        private IUserSuggestable _user;

        public MovieFromMonumentalActorFactory(IUserSuggestable user)
        {
            _user = user;
        }

        public void Build()
        {

        }
    }
}
