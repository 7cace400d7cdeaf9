/*
 * Parses dates and times against a fixed order of formats, packs a Guid into 24 characters through
 * one of two character tables, and undoes backslash escapes. PackGuid calls InitGuidPacker before
 * each use, which builds the table dictionaries lazily.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace QR_Coder.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// Each 6-bit index from PackGuid, 0 to 63, reads one of these tables, and InitGuidPacker
        /// walks both by LookUpTableV1's length, so they must stay equally long.
        /// </summary>
        private const string LookUpTableV1 = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ!-";
        private const string LookUpTableV2 = "*.23456789abcdefghijk$mnopqrstuvwxyzABCDEFGH(JKLMN)PQRSTUVWXYZ!-";

        private static Dictionary<byte, char> s_Packing1;
        private static Dictionary<byte, char> s_Packing2;
        
        private static Dictionary<char, byte> s_Unpacking1;
        private static Dictionary<char, byte> s_Unpacking2;

        /// <summary>
        /// Tries to parse given text in to a date time.
        /// <para>Some formats will prioritized over others (short date pattern, dd.MM.yyyy, dd.MM.yy, ddMMyyyy, ddMMyy).</para>
        /// </summary>
        /// <param name="text">The text to be parsed.</param>
        /// <param name="dateTime">A date time represented by the specified <paramref name="text"/>.</param>
        /// <returns>True if given text could be parsed in to a date time; otherwise false.</returns>
        public static bool TryParse(this string text, out DateTime dateTime)
        {

            // Tries the culture's short date pattern first, then the fixed patterns in order; the
            // first match wins, whitespace is tolerated and the result counts as local time.
            return DateTime.TryParseExact(text, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime)
                || DateTime.TryParseExact(text, "dd.MM.yyyy", CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime)
                || DateTime.TryParseExact(text, "dd.MM.yy", CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime)
                || DateTime.TryParseExact(text, "ddMMyyyy", CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime)
                || DateTime.TryParseExact(text, "ddMMyy", CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dateTime);
        }

        /// <summary>
        /// Tries to parse given text in to a time span.
        /// </summary>
        /// <param name="text">The text to be parsed.</param>
        /// <param name="timeSpan">A time span represented by the specified <paramref name="text"/>.</param>
        /// <returns>True if given text could be parsed in to a time span; otherwise false.</returns>
        public static bool TryParse(this string text, out TimeSpan timeSpan)
        {
            // The first matching format wins, e.g. "0930" fails both colon formats and parses as
            // hhmm to 9 h 30 min.
            return TimeSpan.TryParseExact(text, "hh\\:mm", CultureInfo.CurrentCulture.DateTimeFormat, out timeSpan)
                || TimeSpan.TryParseExact(text, "hh\\:mm\\:ss", CultureInfo.CurrentCulture.DateTimeFormat, out timeSpan)
                || TimeSpan.TryParseExact(text, "hhmm", CultureInfo.CurrentCulture.DateTimeFormat, out timeSpan)
                || TimeSpan.TryParseExact(text, "hhmmss", CultureInfo.CurrentCulture.DateTimeFormat, out timeSpan);
        }

        /// <summary>
        /// Returns at once when all four dictionaries exist, so the tables are built on the first
        /// call.
        /// </summary>
        private static void InitGuidPacker()
        {
            if (s_Packing1 != null && s_Packing2 != null && s_Unpacking1 != null && s_Unpacking2 != null)
                return;

            s_Packing1 = new Dictionary<byte, char>();
            s_Packing2 = new Dictionary<byte, char>();

            s_Unpacking1 = new Dictionary<char, byte>();
            s_Unpacking2 = new Dictionary<char, byte>();

            for (byte i = 0; i < LookUpTableV1.Length; i++)
            {
                s_Packing1[i] = LookUpTableV1[i];
                s_Unpacking1[LookUpTableV1[i]] = i;

                s_Packing2[i] = LookUpTableV2[i];
                s_Unpacking2[LookUpTableV2[i]] = i;
            }
        }


        /// <summary>
        /// Splits the 16 Guid bytes plus two bytes of low-order bits into six 3-byte groups, each
        /// giving four 6-bit indices into the chosen table, so the result has 24 characters.
        /// </summary>
        public static string PackGuid(this Guid guid, bool v1 = false)
        {
            InitGuidPacker();
            var data = new byte[18];
            Array.Copy(guid.ToByteArray(), data, 16);

            // data[16] gathers the lowest bit of bytes 0-7 and data[17] that of bytes 8-15,
            // earlier bytes in higher bits; e.g. if only byte 0 is odd, data[16] is 0x80.
            for (var i = 0; i < 8; i++)
            {
                data[16] = (byte)(data[16] << 1 | (data[i] % 2 == 0 ? 0x00 : 0x01));
                data[17] = (byte)(data[17] << 1 | (data[8 + i] % 2 == 0 ? 0x00 : 0x01));
            }

            var packed = new byte[24];
            var packedStr = new StringBuilder();

            var lookUp = v1 ? s_Packing1 : s_Packing2;

            for (var i = 0; i < 6; i++)
            {
                packed[i * 4 + 0] = (byte)((data[i * 3 + 0] & 0x3F));
                packed[i * 4 + 1] = (byte)((data[i * 3 + 1] & 0x3F));
                packed[i * 4 + 2] = (byte)((data[i * 3 + 2] & 0x3F));
                // The fourth value gathers the top two bits of the three bytes, e.g. 0xC1, 0x40,
                // 0x80 give 0x30 | 0x04 | 0x02 = 54, while the first three values are 1, 0 and 0.
                packed[i * 4 + 3] = (byte)((data[i * 3 + 0] & 0xC0) >> 2 | (data[i * 3 + 1] & 0xC0) >> 4 | (data[i * 3 + 2] & 0xC0) >> 6);

                packedStr.Append(lookUp[packed[i * 4 + 0]]);
                packedStr.Append(lookUp[packed[i * 4 + 1]]);
                packedStr.Append(lookUp[packed[i * 4 + 2]]);
                packedStr.Append(lookUp[packed[i * 4 + 3]]);
            }

            return packedStr.ToString();
        }



        /// <summary>
        /// Escaped backslashes are first parked as the BEL character so their second backslash
        /// cannot start another escape, and become one backslash last; e.g. text \\n gives a
        /// backslash and n, not a newline. A BEL already in the input also ends up as a backslash.
        /// </summary>
        public static string EscapeSpecialChars(this string value)
        {
            return value
                .Replace("\\\\", "\x07")
                .Replace("\\r", "\r")
                .Replace("\\n", "\n")
                .Replace("\\t", "\t")
                .Replace("\"\"", "\"")
                .Replace("\x07", "\\");
        }
    }
}
