// Stand-in for the outside licensing library (licence store and licence file reader), which
// cannot be had here. No licence is installed: every check refuses.
using System;

namespace Licensing
{
    /// <summary>
    /// A licence as read from the store. The stand-in never holds a valid one: it has expired and
    /// is revoked.
    /// </summary>
    internal class License
    {
        internal enum Validation
        {
            Valid,
            Revoked
        }

        internal string name = string.Empty;
        internal string empty = string.Empty;
        internal string comment = string.Empty;
        internal DateTime renew = DateTime.MinValue;
        internal DateTime expiry = DateTime.MinValue;
        internal Validation validation = Validation.Revoked;

        internal License(string text)
        {
        }

        internal bool nonexpiring()
        {
            return false;
        }
    }
}

namespace App.Archiving
{
    /// <summary>
    /// The licence store. The stand-in finds no licence.
    /// </summary>
    internal static class LicenseManager
    {
        internal static bool IsInstalled()
        {
            return false;
        }

        internal static string ReadLicense(string productName)
        {
            return null;
        }

        internal static bool VerifyLicense(string licence, string productName)
        {
            return false;
        }
    }
}
