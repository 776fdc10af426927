/*
 * Checks one stored address in two passes. A first regex rewrites the domain part to its ASCII
 * (punycode) form through DomainMapper, which raises the invalid flag if conversion fails. A
 * second regex then tests the whole address format. Each regex has a time limit, and a timeout
 * counts as invalid.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Common.Utilities
{
    public class EmailAddressValidator
    {
        private string _email;
        bool invalid = false;

        public EmailAddressValidator(string email)
        {
            _email = email;
        }

        public bool IsValidEmail()
        {
            // Reset on each call because DomainMapper only ever sets the flag.
            invalid = false;
            if (String.IsNullOrEmpty(_email))
                return false;

            // Use IdnMapping class to convert Unicode domain names.
            try
            {
                // _email is overwritten with the converted form, so any later call checks the
                // already-converted address.
                _email = Regex.Replace(_email, @"(@)(.+)$", this.DomainMapper,
                                     RegexOptions.None, TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }

            if (invalid)
                return false;

            // Return true if the address is in valid e-mail format.
            try
            {
                return Regex.IsMatch(_email,
                      @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                      @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                      RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        private string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            // Group 2 is everything after the first '@'. Group 1 is the '@' itself, which is put
            // back in front of the converted domain.
            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                invalid = true;
            }
            return match.Groups[1].Value + domainName;
        }
    }
}
