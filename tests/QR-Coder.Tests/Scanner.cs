using QR_Coder.QrCode;
using Xunit;
using ZXing;
using ZXing.Client.Result;
using ZXing.Common;
using ZXing.QrCode.Internal;

namespace QR_Coder.Tests;

/// <summary>
/// Reads a code made by QrCodeGenerator back as a phone's scanner does: ZXing decodes the module
/// matrix (less its 4-module quiet zone) and parses the text.
/// </summary>
internal static class Scanner
{
    public static DecoderResult Decode(string payload, QrCodeGenerator.EccLevel level = QrCodeGenerator.EccLevel.M)
    {
        using var generator = new QrCodeGenerator();
        using var data = generator.CreateQrCode(payload, level, false);
        int size = data.ModuleMatrix.Count - 8;
        var matrix = new BitMatrix(size);
        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
                matrix[x, y] = data.ModuleMatrix[y + 4][x + 4];
        return new Decoder().decode(matrix, null);
    }

    public static T Parse<T>(string payload) where T : ParsedResult
    {
        var text = Decode(payload).Text;
        Assert.Equal(payload, text);
        return Assert.IsType<T>(ResultParser.parseResult(new Result(text, null, null, BarcodeFormat.QR_CODE)));
    }
}
