// Stand-in for Xceed.Zip (a commercial zip library, not available here): the licence check. The
// program sets a key before any zip work; the stand-in has no key scheme, so it accepts no key and
// every archive opening fails with InvalidLicenseException.
using System;

namespace Xceed.Zip
{
    public static class Licenser
    {
        /// <summary>
        /// The key the program sets at start. It is kept but never accepted.
        /// </summary>
        public static string LicenseKey { get; set; }

        /// <summary>
        /// Runs before an archive is read. No key is valid, so it always throws.
        /// </summary>
        internal static void Check()
        {
            throw new InvalidLicenseException("The Xceed.Zip licence key is not valid: this stand-in accepts no key, so no archive can be opened.");
        }
    }

    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException(string message) : base(message)
        {
        }
    }
}
