using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QR_Coder.Utils;

namespace QR_Coder.QrCode
{
    /// <summary>
    /// Renders the module matrix of QrCodeData into a WPF bitmap, one square of pixelsPerModule
    /// pixels per module.
    /// </summary>
    public sealed class QrCodeWpf : AbstractQrCode<BitmapSource>, IDisposable
    {
        public QrCodeWpf(QrCodeData data) : base(data)
        {
        }

        /// <summary>
        /// Gets the graphic with default background and foreground colors (black and white)
        /// </summary>
        /// <param name="pixelsPerModule">The number of pixels per module.</param>
        /// <returns></returns>
        public override BitmapSource GetGraphic(int pixelsPerModule)
        {
            // Defaults are black dark modules, white light modules and the quiet zone kept.
            return GetGraphic(pixelsPerModule, Colors.Black, Colors.White, true);
        }

        /// <summary>
        /// Gets the graphic as a bitmap source.
        /// </summary>
        /// <param name="pixelsPerModule">The pixels per module.</param>
        /// <param name="darkColorHtmlHex">The color to use for the dark squares, can be a HTML type hex string e.g. #000000</param>
        /// <param name="lightColorHtmlHex">The color to use for the light squares, can be a HTML type hex string e.g. #ffffff</param>
        /// <returns></returns>
        public BitmapSource GetGraphic(int pixelsPerModule, string darkColorHtmlHex, string lightColorHtmlHex, bool drawQuietZones = true)
        {
            // Each string may be a colour name or a 6- or 8-digit hex value, with or without '#'.
            // An empty or unparseable string yields Transparent.
            Color darkColor = darkColorHtmlHex.ToColor();
            Color lightColor = lightColorHtmlHex.ToColor();

            return GetGraphic(pixelsPerModule, darkColor, lightColor, drawQuietZones);
        }

        /// <summary>
        /// Gets the graphic as a bitmap source.
        /// </summary>
        /// <param name="pixelsPerModule">The pixels per module.</param>
        /// <param name="drawQuietZones">if set to <c>true</c> [draw quite zones].</param>
        /// <returns></returns>
        private BitmapSource GetGraphic(int pixelsPerModule, Color darkColor, Color lightColor, bool drawQuietZones = true)
        {
            // No icon is drawn, because the icon is null.
            return GetGraphic(pixelsPerModule, darkColor, lightColor, null, 0, drawQuietZones);
        }

        /// <summary>
        /// Gets the graphic as a bitmap source.
        /// </summary>
        /// <param name="pixelsPerModule">The pixels per module.</param>
        /// <param name="drawQuietZones">if set to <c>true</c> [draw quite zones].</param>
        /// <param name="darkColor">The color of dark modules.</param>
        /// <param name="lightColor">The color of light modules.</param>
        /// <param name="iconSizePercent">The size of the icon in percent</param>
        /// <param name="icon">The icon to embed in the center, must have same or smaller size as defined by iconSizePercent</param>
        /// <returns>a bitmap source</returns>
        public BitmapSource GetGraphic(int pixelsPerModule, Color darkColor, Color lightColor, BitmapSource icon = null, int iconSizePercent = 15, bool drawQuietZones = true)
        {
            // The matrix already includes a 4-module quiet zone on every side. Without quiet
            // zones, 8 modules are dropped. Example: a 29-module matrix at 10 px gives 290 px with
            // the zone, or (29-8)*10 = 210 px without it.
            int size = (QrCodeData.ModuleMatrix.Count - (drawQuietZones ? 0 : 8)) * pixelsPerModule;
            // Without quiet zones, drawing is shifted left and up by 4 modules (40 px at 10 px).
            // The first 4 rows and columns fall outside the bitmap, and the loop stops before the
            // last 4.
            int back = drawQuietZones ? 0 : 4 * pixelsPerModule;

            DrawingVisual qrVisual = new DrawingVisual();

            // Integer division rounds down: 290 * 15 / 100 = 43 px.
            int iconSize = (size * iconSizePercent) / 100;

            SolidColorBrush lightBrush = new SolidColorBrush(lightColor);
            SolidColorBrush darkBrush = new SolidColorBrush(darkColor);

            using (DrawingContext dc = qrVisual.RenderOpen())
            {
                for (int x = 0; x < size + back; x += pixelsPerModule)
                {
                    for (int y = 0; y < size + back; y += pixelsPerModule)
                    {
                        // Equals x / pixelsPerModule, because x is always a multiple of it.
                        var column = (x + pixelsPerModule) / pixelsPerModule - 1;
                        var row = (y + pixelsPerModule) / pixelsPerModule - 1;

                        bool drawPixel = QrCodeData.ModuleMatrix[row][column];

                        Rect moduleRect = new Rect(x - back, y - back, pixelsPerModule, pixelsPerModule);

                        dc.DrawRectangle(drawPixel ? darkBrush : lightBrush, null, moduleRect);
                    }
                }

                // The icon is drawn only for a percentage from 1 to 99. Otherwise it is ignored.
                if (icon != null && iconSizePercent > 0 && iconSizePercent < 100)
                {
                    // draw over the qr code using the icon and a rounded rectangle
                    double borderThickness = pixelsPerModule / 4.0;

                    Pen lightPen = new Pen(lightBrush, borderThickness);
                    Pen darkPen = new Pen(darkBrush, borderThickness);

                    // Centred on the output bitmap, so it also stays centred when quiet zones are
                    // dropped.
                    Rect iconRect = new Rect((size - iconSize) / 2d, (size - iconSize) / 2d, iconSize, iconSize);

                    // Three layers: a light-bordered light plate, then a dark border inset by one
                    // thickness, then the icon inset once more. At 10 px per module the thickness
                    // is 2.5, so a 43 px plate leaves a 33 px icon.
                    dc.DrawRoundedRectangle(lightBrush, lightPen, iconRect, pixelsPerModule, pixelsPerModule);

                    iconRect.Inflate(-borderThickness, -borderThickness);
                    dc.DrawRoundedRectangle(lightBrush, darkPen, iconRect, pixelsPerModule, pixelsPerModule);

                    iconRect.Inflate(-borderThickness, -borderThickness);
                    dc.DrawImage(icon, iconRect);
                }
            }

            // At 96 DPI, one device-independent unit of the drawing maps to one bitmap pixel.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(size, size, 96d, 96d, PixelFormats.Default);
            bitmap.Render(qrVisual);

            return bitmap;
        }

        public void Dispose()
        {
            this.QrCodeData = null;
        }

    }
}
