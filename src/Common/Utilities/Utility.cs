using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CineBot.Utilities
{
    /// <summary>
    /// String and date helpers shared by both libraries.
    /// </summary>
    public static class Utility
    {
        private static readonly Random Random = new Random();

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Collapses each run of spaces or tabs into one space and trims the ends; inner line
        /// breaks are kept.
        /// </summary>
        public static string RemoveBlankSpace(this string value)
        {
            return value == null ? null : Regex.Replace(value, @"[ \t]+", " ").Trim();
        }

        /// <summary>
        /// The part of the address before '@', or an empty string for no address.
        /// </summary>
        public static string GetUserNameOfEmail(this string email)
        {
            return email.IsNullOrEmpty() ? string.Empty : email.Split('@')[0];
        }

        public static DateTime ParisDateTime(DateTime date)
        {
            return GetDateTime(date, "Romance Standard Time");
        }

        public static DateTime GetDateTime(DateTime date, string timeZoneId)
        {
            return TimeZoneInfo.ConvertTime(date, TimeZoneInfo.FindSystemTimeZoneById(timeZoneId));
        }

        /// <summary>
        /// One of the separated items, picked at random.
        /// </summary>
        public static string GetRndStr(string items, string separator)
        {
            var list = items.Split(new[] { separator }, StringSplitOptions.None);
            lock (Random)
                return list[Random.Next(list.Length)];
        }

        /// <summary>
        /// "5,4,3" gives [5, 4, 3].
        /// </summary>
        public static List<T> ConvertToList<T>(this string value, char separator)
        {
            return value.Split(separator).Select(a => (T) Convert.ChangeType(a.Trim(), typeof(T))).ToList();
        }
    }
}
