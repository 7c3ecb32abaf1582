using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Ralsalor.Ribbon
{
    /// <summary>
    /// Checks that a text is an e-mail address: one local part, an at sign and a domain with a dot;
    /// an international domain is checked in its ASCII form.
    /// </summary>
    internal class RegexUtilities
    {
        private static readonly TimeSpan MatchTimeout = TimeSpan.FromMilliseconds(250);

        public bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            try
            {
                var at = email.LastIndexOf('@');
                if (at <= 0 || at == email.Length - 1)
                {
                    return false;
                }

                var domain = new IdnMapping().GetAscii(email.Substring(at + 1));
                var address = email.Substring(0, at + 1) + domain;

                return Regex.IsMatch(address, @"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$", RegexOptions.IgnoreCase, MatchTimeout);
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
