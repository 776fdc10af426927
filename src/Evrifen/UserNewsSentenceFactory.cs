using Evrifen;
using System;
using System.Linq;

namespace Evrifen
{
    /// <summary>
    /// One sentence about one news. Text is the summary so far and TextBuild is the fragment to
    /// append. Run Buid before reading TextBuild.
    /// </summary>
    public abstract class UserNewsSentenceFactory
    {
        protected readonly UserNewsTracked News;
        protected abstract bool IsRepeat();

        protected string Text { get; set; }
        public string TextBuild { get; set; }
        protected string TextIntro { get; set; }

        public UserNewsSentenceFactory(UserNewsTracked news, string text)
        {
            News = news;
            Text = text;
        }


        public virtual void Buid()
        {
            SetTextIntro();
        }
        
        /// <summary>
        /// Checked in order. Once "parle de " appears, the next sentence switches to " parle aussi
        /// de", and the ones after it to "parle également de", so the verb varies.
        /// </summary>
        protected virtual void SetTextIntro()
        {
            if (Text.Contains("parle aussi de "))
                TextIntro = "parle également de";
            else if (Text.Contains("parle de "))
                TextIntro = " parle aussi de";
            else
                TextIntro = "parle de";
        }
    }

}
