/*
 * Writes the sentence for a news item naming a liked movie, but only when that movie's Pattern
 * equals the AlreadySeenAndLiked name and the title is not already in the text so far. The
 * sentence quotes the title after the verb chosen by the base class, and the news is marked at
 * level 4.
 */
using CineBot.Utilities;
using Common.SharedObject;
using Evrifen;
using System;
using System.Linq;

namespace Evrifen
{
    public class UserNewsSentenceMovieFactory : UserNewsSentenceFactory
    {
        private MovieLiked _movieLiked;

        public UserNewsSentenceMovieFactory(UserNewsTracked news, MovieLiked model, string text) : base(news, text)
        {
            _movieLiked = model;
        }

        public override void Buid()
        {
            base.Buid();
            if (IsRepeat())
                return;
            // Compared as the enum's name string, so Pattern must hold exactly that name.
            if (_movieLiked.Pattern != ElementLikedMovieType.AlreadySeenAndLiked.ToString())
                return;
            this.TextBuild = this.TextBuild + ((this.Text.IsNullOrEmpty()) ? "on " : "On ");
            this.TextBuild += $" {TextIntro} '{_movieLiked.Movie.Name}'. ";
            News.Mark(4);
        }

        protected override bool IsRepeat()
        {
            return this.Text.Contains(_movieLiked.Movie.Name);
        }
    }
}
