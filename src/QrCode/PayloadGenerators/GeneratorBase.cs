/*
 * Shared base for payload generators, giving them string helpers for escaping and hex checks plus
 * a clock in seconds since 2000.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace QR_Coder.QrCode.PayloadGenerators
{
    public abstract class GeneratorBase
    {
        #region statische Funktionen


        protected static string EscapeInput(string inp, bool simple = false)
        {
            // Backslash comes first so the escapes added for later characters are not escaped
            // again: "a;b" becomes "a\;b".
            var search = new[] { '\\', ';', ',', ':' };
            if (simple) search = new[] { ':' };
            return search.Aggregate(inp, (current, c) => current.Replace(c.ToString(), "\\" + c));
        }

        protected static bool IsHexStyle(string inp)
        {
            // The second pattern also allows a 0x prefix, so "0x1F" and "1f" match but "1G" does
            // not.
            return Regex.IsMatch(inp, @"\A\b[0-9a-fA-F]+\b\Z") || Regex.IsMatch(inp, @"\A\b(0[xX])?[0-9a-fA-F]+\b\Z");
        }

        /// <summary>
        /// Gets the current time (now) in seconds since 01.01.2000.
        /// </summary>
        /// <value>
        /// The current time in secs since2000.
        /// </value>
        internal static long CurrentTimeInSecsSince2000
        {
            get
            {
                return Convert.ToInt64((DateTime.Now - new DateTime(2000, 1, 1, 0, 0, 0)).TotalSeconds);
            }
        }

        #endregion

    }
}
