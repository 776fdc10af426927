/*
 * Writes the sentence for a news item naming the first actor of a showing film. The sentence names
 * the actor and the film, and the news is marked at level 3. Nothing is written when either name
 * already appears in the text so far. 'on' is lowercase when that text is empty, since the digest
 * intro ending in a comma precedes it.
 */
using Common.SharedObject;
using Common.SharedObject.User;
using CineBot.Utilities;
using Evrifen;
using System;
using System.Linq;

namespace Evrifen
{
    public class UserNewsSentenceCinemaActorFactory : UserNewsSentenceFactory
    {
        private Cinema _cinema;

        public UserNewsSentenceCinemaActorFactory(UserNewsTracked news, Cinema cinema, string text) : base(news, text)
        {
            _cinema = cinema;
        }

        public override void Buid()
        {
            base.Buid();
            if (IsRepeat())
                return;
            // TextBuild starts null, and null + string in C# gives just the string.
            this.TextBuild = this.TextBuild + ((this.Text.IsNullOrEmpty()) ? "on " : "On ");
            this.TextBuild += $" {TextIntro} '{_cinema.Actors[0].FullName}' qui a joué dans le film {_cinema.Name}. ";
            // Marking comes last, so a repeat leaves the news's mark unchanged.
            News.Mark(3);
        }

        protected override bool IsRepeat()
        {
            return this.Text.Contains(_cinema.Actors[0].FullName) || this.Text.Contains(_cinema.Name);
        }
    }
}
