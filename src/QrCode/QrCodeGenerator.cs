using System;

namespace QR_Coder.QrCode
{
    /// <summary>
    /// Encodes text as a QR code. The encoding itself is handed on to the QRCoder package; this
    /// class maps the level and carries the module matrix over into a QrCodeData.
    /// </summary>
    public sealed class QrCodeGenerator : IDisposable
    {
        /// <summary>
        /// Error correction levels, from about 7% (L) to about 30% (H) of the code restorable.
        /// Numbered as QRCoder's ECCLevel, so a level casts straight across.
        /// </summary>
        public enum EccLevel
        {
            L = 0,
            M = 1,
            Q = 2,
            H = 3,
        }

        private readonly QRCoder.QRCodeGenerator _generator = new QRCoder.QRCodeGenerator();

        /// <summary>
        /// The returned matrix holds the 4-module quiet zone on every side, so version 1 gives 29
        /// rows of 29 modules.
        /// </summary>
        public QrCodeData CreateQrCode(string text, EccLevel level, bool utf8)
        {
            using (var encoded = _generator.CreateQrCode(text, (QRCoder.QRCodeGenerator.ECCLevel)level, utf8))
            {
                var data = new QrCodeData(encoded.Version);
                data.ModuleMatrix.Clear();
                data.ModuleMatrix.AddRange(encoded.ModuleMatrix);
                return data;
            }
        }

        public void Dispose()
        {
            _generator.Dispose();
        }
    }
}
