/*
 * Holds WPF helpers for finding ancestors in the element trees, listing enum values, showing save
 * and open dialogs, dumping exception chains and turning colors, names or hex strings into a media
 * Color. Both dialogs use the Windows API Code Pack dialog when the platform supports it and the
 * Win32 dialogs otherwise. They share a caller-held initialDirectory passed by ref, which each
 * successful choice moves to the chosen file's folder. Color names are looked up in a dictionary
 * that is built on first use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;

using Color = System.Windows.Media.Color;

namespace QR_Coder.Utils
{
    /// <summary>
    /// Assorted collection of extensions methods.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Takes the logical parent, or the templated parent when there is none, and returns it if
        /// it is a T; returns null when the chain ends.
        /// </summary>
        public static T GetParent<T>(this FrameworkElement frameworkElement) where T : FrameworkElement
        {
            var parentObject = frameworkElement.Parent ?? frameworkElement.TemplatedParent as FrameworkElement;
            if (parentObject is T t) return t;
            // parentObject is typed DependencyObject, so this recursive call binds to the
            // visual-tree overload below, and every step after the first follows VisualTreeHelper
            // instead of Parent.
            return parentObject == null ? null : parentObject.GetParent<T>();
        }

        /// <summary>
        /// Returns the nearest visual-tree ancestor of type T, or null at the root.
        /// </summary>
        public static T GetParent<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            var parentObject = VisualTreeHelper.GetParent(dependencyObject);
            if (parentObject is T t) return t;
            return parentObject == null ? null : parentObject.GetParent<T>();
        }

        /// <exception cref="InvalidCastException"><typeparamref name="T"/> is not enum.</exception>
        public static IEnumerable<T> EnumFields<T>() where T : struct
        {
            // The struct constraint still admits non-enum value types such as int, so this runtime
            // check rejects them with InvalidCastException.
            if (!typeof(T).IsEnum)
                throw new InvalidCastException();

            return typeof(T).GetEnumValues().Cast<T>();
        }

        /// <summary>
        /// Returns the chosen full path, or null when the user cancels. On success initialDirectory
        /// is set to that file's folder, so passing the same variable again reopens there.
        /// </summary>
        public static string SaveFileDialogEx(this Window parent, string title, string defaultFileName, string defaultExtension, IEnumerable<(string text, string pattern)> filters, ref string initialDirectory)
        {
            if (filters == null)
            {
                // Without filters, a single filter is derived from the default file name's
                // extension, e.g. "qr.png" gives ("Image", "*.png").
                filters = FiltersFromExtension(defaultFileName);
            }

            // When the Code Pack dialog is not supported, the Win32 SaveFileDialog below gets the
            // same inputs.
            if (CommonFileDialog.IsPlatformSupported)
            {
                using var dialog = new CommonSaveFileDialog
                {
                    InitialDirectory = initialDirectory,
                    Title = title,
                    DefaultFileName = defaultFileName,
                    DefaultExtension = defaultExtension
                };

                if (filters != null)
                {
                    foreach (var (text, pattern) in filters)
                    {
                        dialog.Filters.Add(new CommonFileDialogFilter(text, pattern));
                    }
                }

                if (dialog.ShowDialog(parent) != CommonFileDialogResult.Ok) return null;

                initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                return dialog.FileName;
            }
            else
            {
                // The Win32 dialog takes filters as one string of text|pattern pairs, e.g.
                // [("Image", "*.png"), ("PDF-Document", "*.pdf")] becomes
                // "Image|*.png|PDF-Document|*.pdf".
                var filter = new StringBuilder();

                if (filters != null)
                {
                    // This flag becomes true after the first pair, so '|' is written only between
                    // pairs.
                    bool afterFirst = false;
                    foreach (var (text, pattern) in filters)
                    {
                        if (afterFirst) filter.Append("|");
                        filter.Append(text);
                        filter.Append("|");
                        filter.Append(pattern);
                        afterFirst = true;
                    }
                }

                var dialog = new SaveFileDialog()
                {
                    Title = title,
                    DefaultExt = defaultExtension,
                    Filter = filter.ToString(),
                    InitialDirectory = initialDirectory,
                    FileName = defaultFileName,
                };

                // ShowDialog returns a nullable bool; only true counts as a choice, so false and
                // null both return null and leave initialDirectory unchanged.
                var result = dialog.ShowDialog(parent);

                if (result != true)
                {
                    return null;
                }

                initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                return dialog.FileName;
            }
        }

        /// <summary>
        /// Works like SaveFileDialogEx, except that null filters are not replaced: the Code Pack
        /// dialog gets none and the Win32 dialog an empty filter string.
        /// </summary>
        public static string OpenFileDialogEx(this Window parent, string title, string defaultFileName, string defaultExtension, IEnumerable<(string text, string pattern)> filters, ref string initialDirectory)
        {
            if (CommonFileDialog.IsPlatformSupported)
            {
                using var dialog = new CommonOpenFileDialog
                {
                    InitialDirectory = initialDirectory,
                    Title = title,
                    DefaultFileName = defaultFileName,
                    DefaultExtension = defaultExtension
                };

                if (filters != null)
                {
                    foreach (var (text, pattern) in filters)
                    {
                        dialog.Filters.Add(new CommonFileDialogFilter(text, pattern));
                    }
                }

                if (dialog.ShowDialog(parent) != CommonFileDialogResult.Ok) return null;

                initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                return dialog.FileName;
            }
            else
            {
                var filter = new StringBuilder();

                if (filters != null)
                {
                    bool afterFirst = false;
                    foreach (var (text, pattern) in filters)
                    {
                        if (afterFirst) filter.Append("|");
                        filter.Append(text);
                        filter.Append("|");
                        filter.Append(pattern);
                        afterFirst = true;
                    }
                }

                var dialog = new OpenFileDialog()
                {
                    Title = title,
                    DefaultExt = defaultExtension,
                    Filter = filter.ToString(),
                    InitialDirectory = initialDirectory,
                    FileName = defaultFileName,
                };

                var result = dialog.ShowDialog(parent);

                if (result != true)
                {
                    return null;
                }

                initialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                return dialog.FileName;
            }
        }

        /// <summary>
        /// Builds a one-entry filter list from the lower-cased extension without its dot, e.g.
        /// "Report.PDF" gives ("PDF-Document", "*.pdf").
        /// </summary>
        private static List<(string text, string pattern)> FiltersFromExtension(string defaultFileName)
        {
            var extension = System.IO.Path.GetExtension(defaultFileName);
            // A null name or one without an extension maps to "*", which reaches the default case
            // and yields ("*-Document", "*.*").
            extension = !string.IsNullOrEmpty(extension) ? extension.Trim('.').ToLower() : "*";

            string prefix;
            switch (extension)
            {
                case "pdf":
                    prefix = "PDF-Document";
                    break;
                case "rtf":
                case "txt":
                case "doc":
                case "docx":
                case "htm":
                case "html":
                    prefix = "Text-Document";
                    break;
                case "xls":
                case "xlsx":
                    prefix = "Excel-Table";
                    break;
                case "png":
                case "jpg":
                case "jpeg":
                case "tif":
                case "tiff":
                case "bmp":
                    prefix = "Image";
                    break;
                case "eml":
                    prefix = "EMail";
                    break;
                default:
                    prefix = extension.ToUpper() + "-Document";
                    break;
            }

            var filter = new List<(string text, string pattern)>
            {
                (prefix, "*." + extension)
            };

            return filter;
        }

        public static string Formatted(this Exception exception)
        {
            return TraceException(exception);
        }

        private static String TraceException(Exception exception)
        {
            var builder = new StringBuilder();

            builder.AppendLine("-- Type --");
            builder.AppendLine(exception.GetType().ToString());

            builder.AppendLine("-- Message --");
            builder.AppendLine(exception.Message);

            builder.AppendLine("-- StackTrace --");
            builder.AppendLine(exception.StackTrace);

            // Recursion follows InnerException until it is null, so a chain of n exceptions yields
            // n sections, each inner one preceded by the "== InnerException ==" marker.
            if (exception.InnerException == null)
                return builder.ToString();

            builder.AppendLine("== InnerException ==");
            builder.AppendLine(TraceException(exception.InnerException));

            return builder.ToString();

        }

        /// <summary>
        /// https://stackoverflow.com/questions/58795235/convert-x11-color-name-string-to-colors-especially-rebeccapurple-to-colorsvividv
        /// </summary>
        public static Color ToColor(this Object color, object defaultValue)
        {
            // Loops so that an unusable input can be retried once with defaultValue; strings are
            // tried as a color name first, then as 6- or 8-digit hex.
            while (true)
            {
                switch (color)
                {
                    case Color c:
                        return c;

                    // Color.Empty is excluded here; it then fails the string check below and
                    // yields Transparent without trying defaultValue.
                    case System.Drawing.Color c when c != System.Drawing.Color.Empty:
                        return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
                }

                // Any other non-string value, and an empty string, returns Transparent at once
                // without consulting defaultValue.
                if (!(color is string str) || string.IsNullOrEmpty(str))
                {
                    return Colors.Transparent;
                }

                // Trim removes '#' from both ends, and the name lookup ignores case, so "Red" and
                // "#red" both resolve to Colors.Red.
                str = str.Trim('#');

                // Try named color
                if (FromName(str) is Color knownColor)
                {
                    return knownColor;
                }

                // Otherwise, it must be a number, so try RGB or ARGB.
                switch (str.Length)
                {
                    // Six digits are RRGGBB with full opacity, e.g. "FF8000" gives R=255, G=128,
                    // B=0.
                    case 6:
                        {
                            if (int.TryParse(str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int value))
                            {
                                return Color.FromRgb((byte)(value >> 16 & 0xFF), (byte)(value >> 8 & 0xFF), (byte)(value & 0xFF));
                            }
                            break;
                        }
                    // Eight digits are AARRGGBB; values above int.MaxValue still parse because hex
                    // parsing keeps the two's-complement bits, e.g. "80FF0000" gives A=128, R=255,
                    // G=0, B=0.
                    case 8:
                        {
                            if (int.TryParse(str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int value))
                            {
                                return Color.FromArgb((byte)(value >> 24 & 0xFF), (byte)(value >> 16 & 0xFF), (byte)(value >> 8 & 0xFF), (byte)(value & 0xFF));
                            }
                            break;
                        }
                }

                // Strings of other lengths or with non-hex digits reach here; without defaultValue
                // the result is Transparent.
                if (defaultValue == null)
                {
                    return Colors.Transparent;
                }

                // Retries with defaultValue and replaces it with Transparent, so a second failure
                // ends on the Color case instead of looping forever.
                color = defaultValue;
                defaultValue = Colors.Transparent;
            }
        }

        /// <summary>
        /// Fills the cache on first call and looks the lower-cased name up in it; unknown names
        /// return null so ToColor goes on to hex.
        /// </summary>
        private static Color? FromName(string name)
        {
            if (s_KnownColors == null)
            {
                s_KnownColors = FetchColors();
            }

            return s_KnownColors.TryGetValue(name.ToLowerInvariant(), out var color) ? color : (Color?)null;
        }

        private static Dictionary<string, Color> s_KnownColors;

        private static Dictionary<string, Color> FetchColors()
        {
            // Fetch all available colors, pairing up the name of the
            // color in lower-case with its corresponding Color instance.
            return typeof(Colors).GetProperties().ToDictionary(p => p.Name.ToLowerInvariant(), p => (Color)p.GetValue(null, null));
        }
    }
}
