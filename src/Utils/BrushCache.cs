using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DrawingColor = System.Drawing.Color;

namespace QR_Coder.Utils
{
    /// <summary>
    /// Process-wide caches of brushes. Each colour or key always returns the same instance, so
    /// every caller shares it and changing one brush changes it for all users.
    /// </summary>
    public static class BrushCache
    {
        // Cache of solid color brushes so you don't get duplicates
        private static readonly Dictionary<Color, SolidColorBrush> s_SolidColorBrushes = new Dictionary<Color, SolidColorBrush>();

        #region Gradient brushes

        public enum Gradients
        {
            TopLeftToBottomRight
        }

        // Cache of gradient color brushes so you don't get duplicates
        private static readonly Dictionary<(Gradients Gradient, Color A, Color B), LinearGradientBrush> s_LinearGradientBrushCache = new Dictionary<(Gradients, Color, Color), LinearGradientBrush>();

        /// <summary>
        /// Convenience method for creating a uniform gradient brush where upper left is firstColor and bottom right is secondColor.
        /// </summary>
        public static LinearGradientBrush LinearGradientBrush(Gradients gradient, Color firstColor, Color secondColor)
        {
            LinearGradientBrush gradientBrush;
            // The gradient value only forms part of the key. Every brush runs from (0,0) to (1,1)
            // in relative units, top-left to bottom-right.
            if (s_LinearGradientBrushCache.TryGetValue((gradient, firstColor, secondColor), out gradientBrush))
            {
                return gradientBrush;
            }

            // If it's not there, create one and add it to the cache
            gradientBrush = new LinearGradientBrush(firstColor, secondColor, new System.Windows.Point(0d, 0d), new System.Windows.Point(1, 1));
            s_LinearGradientBrushCache.Add((gradient, firstColor, secondColor), gradientBrush);

            // Return it
            return gradientBrush;
        }

        #endregion

        public static SolidColorBrush SolidColorBrush(Color color)
        {
            SolidColorBrush brush;
            if (s_SolidColorBrushes.TryGetValue(color, out brush))
                return brush;

            brush = new SolidColorBrush(color);
            s_SolidColorBrushes.Add(color, brush);
            return brush;
        }

        /// <summary>
        /// A Color is used as is. Anything else goes through ToColor, so unparseable input caches
        /// and returns a Transparent brush.
        /// </summary>
        public static SolidColorBrush SolidColorBrush(object color)
        {

            Color col;
            if (color is Color)
                col = (Color)color;
            else
                return SolidColorBrush(ToColor(color));

            return SolidColorBrush(col);

        }


        /// <summary>
        ///   Attempts to create a <see cref = "Color"/> from the given input.
        /// </summary>
        /// <returns>
        ///   The Color instance, default value if it could not be parsed.
        /// </returns>
        public static Color ToColor(this object color)
        {
            return ToColor(color, null);
        }

        /// <summary>
        ///   Attempts to create a <see cref = "Color" /> from the given input.
        /// </summary>
        /// <param name = "color">The input.</param>
        /// <param name = "defaultValue">The default value used if parsing fails.</param>
        /// <returns>
        ///   The Color instance, default value if it could not be parsed.
        /// </returns>
        public static Color ToColor(this object color, object defaultValue)
        {
            // A System.Drawing.Color is converted channel by channel unless it is Empty. Empty is
            // not a string, so it ends up as Transparent.
            switch (color)
            {
                case Color c:
                    return c;
                case DrawingColor drawingColor:
                    if (drawingColor != DrawingColor.Empty)
                        return Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B);
                    break;
            }

            var colorHexString = color as string;
            // Non-string, null or empty input returns Transparent straight away; defaultValue is
            // not used here.
            if (string.IsNullOrEmpty(colorHexString))
                return Colors.Transparent;

            // Removes every '#' at either end, so "##ff0000" becomes "ff0000".
            colorHexString = colorHexString.Trim(new char[] { '#' });

            // Try a known color name first
            var result = FromName(colorHexString);
            if (result != null)
                return result.Value;

            switch (colorHexString.Length)
            {
                // RRGGBB, fully opaque. Example: "FF8000" gives R 255, G 128, B 0. The byte casts
                // keep only the low 8 bits of each shift.
                case 6:
                    int rgb;
                    if (!int.TryParse(colorHexString, System.Globalization.NumberStyles.AllowHexSpecifier, null, out rgb))
                        break;

                    var r = (byte)(rgb >> 16);
                    var g = (byte)(rgb >> 8);
                    var b = (byte)(rgb >> 0);
                    return Color.FromRgb(r, g, b);
                // AARRGGBB. Values with the top bit set parse as a negative int, but the byte
                // casts still give the right channels. Example: "80FF0000" gives alpha 128, red
                // 255. Any other length goes to the fallback below.
                case 8:
                    int argb;
                    if (!int.TryParse(colorHexString, System.Globalization.NumberStyles.AllowHexSpecifier, null, out argb))
                        break;

                    var a = (byte)(argb >> 24);
                    r = (byte)(argb >> 16);
                    g = (byte)(argb >> 8);
                    b = (byte)(argb >> 0);

                    return Color.FromArgb(a, r, g, b);
            }


            // Parsing failed: fall back to the default value, if one was given.

            if (defaultValue == null)
                return Colors.Transparent;

            // The default is parsed with Transparent as its own fallback, so the recursion stops
            // after at most one more unparseable value.
            color = defaultValue;
            defaultValue = Colors.Transparent;

            // Attempt to decipher our arguments once more
            return ToColor(color, defaultValue);
        }

        /// <summary>
        /// Attempts to find a color according to the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The Color instance, <see langword="null" /> if it cannot be parsed.</returns>
        private static Color? FromName(string name)
        {
            // Filled lazily on the first name lookup.
            if (s_KnownColors == null)
                s_KnownColors = FetchColors();

            Color color;
            return s_KnownColors.TryGetValue(name.ToLowerInvariant(), out color)
                       ? (Color?)color
                       : null;
        }

        /// <summary>
        /// Fetches the <see cref="System.Windows.Media.Colors" /> class and generates a lower case dictionary of color names and
        /// values.
        /// </summary>
        /// <returns>A dictionary of know colors.</returns>
        private static Dictionary<string, Color> FetchColors()
        {
            // Reads every static Color property of Colors by reflection. Keys are lower-cased so
            // that lookups ignore case.
            return typeof(Colors).GetProperties().ToDictionary(p => p.Name.ToLowerInvariant(), p => (Color)p.GetValue(null, null));
        }

        private static Dictionary<string, Color> s_KnownColors;
    }
}
