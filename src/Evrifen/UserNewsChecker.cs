using CineBot.Utilities;
using System;

namespace Evrifen
{
    /// <summary>
    /// Tells whether a news mentions a name in its title, description or content, ignoring case.
    /// </summary>
    public class UserNewsChecker
    {
        private readonly UserNewsTracked _news;

        public UserNewsChecker(UserNewsTracked news)
        {
            _news = news;
        }

        public bool IsCheck(string name)
        {
            if (name.IsNullOrEmpty())
                return false;

            return Mentions(_news.News.Title, name) || Mentions(_news.News.Description, name) || Mentions(_news.News.Content, name);
        }

        private static bool Mentions(string text, string name)
        {
            return !text.IsNullOrEmpty() && text.IndexOf(name, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
