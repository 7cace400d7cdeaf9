// Stand-in for the common file dialogs of the Windows API Code Pack
// (Microsoft.WindowsAPICodePack.Dialogs), which no package registry here serves. It holds only the
// members QR Coder calls and hands the work on to WPF's own Microsoft.Win32 file dialogs, so the
// file name always comes from the user.

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok = 1,
        Cancel = 2,
    }

    public sealed class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string rawDisplayName, string extensionList)
        {
            DisplayName = rawDisplayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; }
        public string ExtensionList { get; }
    }

    public abstract class CommonFileDialog : IDisposable
    {
        /// <summary>
        /// The common dialogs came with Windows Vista (NT 6.0).
        /// </summary>
        public static bool IsPlatformSupported =>
            Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;

        public string InitialDirectory { get; set; }
        public string Title { get; set; }
        public string DefaultFileName { get; set; }
        public string DefaultExtension { get; set; }
        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        /// <summary>
        /// The file the user chose; set only when ShowDialog returns Ok.
        /// </summary>
        public string FileName { get; private set; }

        protected abstract FileDialog CreateDialog();

        public CommonFileDialogResult ShowDialog(Window ownerWindow)
        {
            FileDialog dialog = CreateDialog();
            dialog.InitialDirectory = InitialDirectory;
            dialog.Title = Title;
            dialog.FileName = DefaultFileName;
            dialog.DefaultExt = DefaultExtension;
            // The Win32 filter joins every name and pattern with '|', as in "PNG|*.png|BMP|*.bmp".
            dialog.Filter = string.Join("|", Filters.Select(f => f.DisplayName + "|" + f.ExtensionList));

            if (dialog.ShowDialog(ownerWindow) != true)
                return CommonFileDialogResult.Cancel;

            FileName = dialog.FileName;
            return CommonFileDialogResult.Ok;
        }

        /// <summary>
        /// The Microsoft.Win32 dialogs behind this stand-in hold nothing native to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class CommonSaveFileDialog : CommonFileDialog
    {
        protected override FileDialog CreateDialog() => new SaveFileDialog();
    }

    public sealed class CommonOpenFileDialog : CommonFileDialog
    {
        protected override FileDialog CreateDialog() => new OpenFileDialog();
    }
}
