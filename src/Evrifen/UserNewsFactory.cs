/*
 * Builds a short French news digest for one user, plus the list of news to show with it. Compute
 * takes news dated within the last day and matches each against the user's well-liked movies, the
 * first actor of each given cinema film, liked persons and strongly liked tags. Each text match
 * asks a factory from UserNewsSentenceFabric for a sentence, passing the text built so far so it
 * can skip repeats and vary its verb. Matched news are listed first, then every other news in
 * input order, each link once. The text is then framed by an opening and a closing, or replaced by
 * a default line when no sentence was built.
 */
using CineBot.Utilities;
using Common.SharedObject;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject.User;

namespace Evrifen
{
    public class UserNewsFactory
    {
        private readonly IList<UserNewsTracked> _news;
        private readonly UserConversations _user;
        private readonly IList<Cinema> _movies;
        private const int maxlengthText = 180;
        public IList<UserNewsTracked> UserNews { get; private set; }
        public string Text { get; private set; } = "";
        readonly string intro;

        private UserNewsFactory()
        {
            // The opening comes from Utility.GetRndStr once per instance, so a single Compute call
            // uses a single intro.
            intro = Utility.GetRndStr("Aujourd'hui dans l'actu, ; Dans les news d'aujourd'hui, ; Dans les top d'aujourd'hui, ", ";");
            UserNews = new List<UserNewsTracked>();
        }

        public UserNewsFactory(IList<News> news, UserConversations user) : this()
        {
            _news = news.Select(a => new UserNewsTracked(a)).ToList();
            _user = user;
        }

        /// <summary>
        /// With the two-argument constructor _movies stays null, and Compute skips the cinema actor
        /// check.
        /// </summary>
        public UserNewsFactory(IList<News> news, UserConversations user, List<Cinema> movies) : this(news, user)
        {
            _movies = movies;
        }

        void Compute(UserNewsSentenceType type, UserNewsTracked news, object model)
        {
            // The current Text goes in so the sentence factory can spot a repeated name and pick a
            // verb form; its output is then appended.
            var sentenceFactory = UserNewsSentenceFabric.Instance.Get(type, news, model, Text);
            sentenceFactory.Buid();
            this.Text += sentenceFactory.TextBuild;
            // The news is listed even when the factory built no sentence, e.g. because the name
            // was already in Text.
            Add(news);
        }

        public void Compute()
        {
            // Only news dated after this moment yesterday, in local time, can get a sentence or a
            // mark; older news are still listed by the step after the loop.
            _news.Where(a => a.News.Date > DateTime.Now.AddDays(-1) ).ForEach((news) =>
            {
                var checker = new UserNewsChecker(news);

                // Movies with degree above 3 are taken highest degree first, so the best-liked
                // films claim text space first.
                _user.Movies.Elements.OrderByDescending(a => a.Degree).Where(a => a.Degree > 3).ForEach((movie) =>
                {
                    // The length test runs before appending, so Text can end past 180 characters:
                    // a sentence added at 170 characters is kept whole.
                    if (checker.IsCheck(movie.Movie.Name) && Text.Length < maxlengthText)
                    {
                        Compute(UserNewsSentenceType.Movie, news, movie);
                    }
                }
                );

                if (_movies != null)
                _movies.Where(a=>a.Actors.Any()).ForEach((movie) =>
                {
                    // Only the first actor of each film is matched; the Where above keeps this
                    // index valid.
                    if (checker.IsCheck(movie.Actors[0].FullName) && Text.Length < maxlengthText)
                    {
                        Compute(UserNewsSentenceType.CinemaActor, news, movie);
                    }
                }
               );

                if (_user.Persons != null)
                _user.Persons.Elements.Where(a => a.Degree > 3).ForEach((person) =>
                {
                    // A person match writes no sentence and ignores the length cap; it only marks
                    // the news at level 1 and lists it.
                    if(checker.IsCheck(person.FullName))
                    {
                        news.Mark(1);
                        Add(news);
                    }
                }
               );

                // Tags need a degree above 4, stricter than movies and persons.
                _user.TagsLikedForMovies.Elements.OrderByDescending(a => a.Degree).Where(a => a.Degree > 4).ForEach((tag) =>
                {
                    if (checker.IsCheck(tag.Name) && Text.Length < maxlengthText)
                    {
                        Compute(UserNewsSentenceType.Tag, news, tag);
                    }                
                }
                );
            }
            );

            // Remaining news keep their input order and go after the matched ones; Add still drops
            // any link already listed.
            _news.ExceptBy(UserNews, e => e.News.Link).ForEach(_=> { Add(_); });
            // Empty Text means no sentence was built; otherwise the intro and closing line frame
            // it.
            if (string.IsNullOrEmpty(this.Text))
                this.Text = "Voici quelques news qui vont vous intéresser!";
            else
                this.Text =   intro + this.Text + "\n Et d'autres news qui peuvent vous intéresser.";
            this.Text = this.Text.RemoveBlankSpace();
        }

        void Add(UserNewsTracked news)
        {
            // Uniqueness is by news link, so the first add of a link wins and keeps its position.
            if(UserNews.All(a => a.News.Link != news.News.Link))
                UserNews.Add(news);
        }
    }
}
