using System;
using System.Globalization;

namespace Scheduling
{
    /// <summary>
    /// Text helpers: counted nouns, case-aware comparisons and searches, and the checksum of the
    /// rotated settings files.
    /// </summary>
    internal static class TextFormatter
    {
        /// <summary>
        /// The count followed by the word.
        /// </summary>
        internal static string CountedWord(string word, long count)
        {
            return count.ToString(CultureInfo.CurrentCulture) + Messages.Space + word;
        }

        internal static bool AreEqual(string first, bool ignoreCase, string second)
        {
            return string.Compare(first, second, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0;
        }

        internal static bool IsStringDifferent(string first, bool ignoreCase, string second)
        {
            return !AreEqual(first, ignoreCase, second);
        }

        internal static bool IsAnyOf(string text, string[] values)
        {
            return Array.IndexOf(values, text) >= 0;
        }

        internal static bool EndsWithAny(string text, string[] endings)
        {
            foreach (string ending in endings)
            {
                if (text.EndsWith(ending, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The first position in the text at which any of the values occurs, or -1.
        /// </summary>
        internal static int IndexOfAny(string text, bool ignoreCase, string[] values)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            int result = -1;
            foreach (string value in values)
            {
                int index = text.IndexOf(value, comparison);
                if (index >= 0 && (result < 0 || index < result))
                {
                    result = index;
                }
            }

            return result;
        }

        /// <summary>
        /// The text with a new line added, or the line alone when the text is empty.
        /// </summary>
        internal static string AppendLine(string text, string line)
        {
            if (string.IsNullOrEmpty(text))
            {
                return line;
            }

            return text + Environment.NewLine + line;
        }

        internal static string Capitalize(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1);
        }

        /// <summary>
        /// The checksum written on the last line of a rotated settings file and tested when the
        /// file is read back.
        /// </summary>
        internal static int Checksum(string text)
        {
            unchecked
            {
                int sum = 17;
                foreach (char c in text)
                {
                    sum = sum * 31 + c;
                }

                return sum;
            }
        }
    }
}
