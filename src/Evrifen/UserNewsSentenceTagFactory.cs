/*
 * Writes the sentence for a news item naming one of the user's favourite tags, and marks it at
 * level 2, unless the tag name is already in the text so far. It replaces the base 'parle de'
 * verbs with an 'évoque' sequence.
 */
using CineBot.Utilities;
using Common.SharedObject;
using Evrifen;
using System;
using System.Linq;

namespace Evrifen
{
    public class UserNewsSentenceTagFactory : UserNewsSentenceFactory
    {
        private global::Common.SharedObject.ElementLiked _tag;

        public UserNewsSentenceTagFactory(UserNewsTracked news, global::Common.SharedObject.ElementLiked element, string text) : base(news, text)
        {
            _tag = element;
        }

        public override void Buid()
        {
            base.Buid();
            if (IsRepeat())
                return;
            this.TextBuild = this.TextBuild + ((this.Text.IsNullOrEmpty()) ? "on " : "On ");
            this.TextBuild += $" {TextIntro} le thème de '{_tag.Name}' (un de vos thèmes favoris). ";
            News.Mark(2);
        }

        protected override void SetTextIntro()
        {
            // Checked in order: the first tag sentence gets ' évoque ', the next ' évoque aussi',
            // and later ones ' évoque également', because ' évoque aussi' stays in Text. Verbs
            // from movie or actor sentences don't affect this sequence.
            if (Text.Contains(" évoque aussi"))
                TextIntro = " évoque également";
            else if (Text.Contains(" évoque "))
                TextIntro = " évoque aussi";
            else TextIntro = " évoque ";
        }

        protected override bool IsRepeat()
        {
            // Matches the tag name anywhere in Text, including inside a longer word or title.
            return this.Text.Contains(_tag.Name);
        }
    }
}
