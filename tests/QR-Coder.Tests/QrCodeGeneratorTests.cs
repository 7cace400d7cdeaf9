/*
 * Checks QrCodeGenerator on its own. The first test decodes each kind of text at all four
 * error-correction levels. The second checks the matrix geometry: its size, the empty four-module
 * border, and the finder pattern just inside that border.
 */
using System.Linq;
using QR_Coder.QrCode;
using Xunit;

namespace QR_Coder.Tests;

public class QrCodeGeneratorTests
{
    [Fact]
    public void EveryKindOfTextComesBackAtEveryLevel()
    {
        // Digits, upper-case letters and digits, lower-case text and text outside Latin-1 are
        // each encoded in another mode.
        string[] texts = { "0123456789012345", "HELLO WORLD 42", "hello, world", "Grüße, Привет, 你好 ✓" };

        // The enum names L, M, Q and H are the same strings ZXing reports as ECLevel, so
        // level.ToString() can be compared directly.
        foreach (var level in new[] { QrCodeGenerator.EccLevel.L, QrCodeGenerator.EccLevel.M, QrCodeGenerator.EccLevel.Q, QrCodeGenerator.EccLevel.H })
        foreach (var text in texts)
        {
            var result = Scanner.Decode(text, level);
            Assert.Equal(text, result.Text);
            Assert.Equal(level.ToString(), result.ECLevel);
        }
    }

    [Fact]
    public void TheMatrixHoldsALightQuietZoneOfFourModules()
    {
        using var generator = new QrCodeGenerator();
        using var data = generator.CreateQrCode("quiet", QrCodeGenerator.EccLevel.M, false);

        int size = data.ModuleMatrix.Count;
        // Version 1 is 21 modules wide, and each later version adds 4, plus 8 for the two borders.
        // So version 1 gives 29 and version 2 gives 33.
        Assert.Equal(21 + (data.Version - 1) * 4 + 8, size);
        Assert.All(data.ModuleMatrix, row => Assert.Equal(size, row.Length));

        // This picks the indices of the first four and last four rows. Checking [i][j] and [j][i]
        // below covers both those rows and the matching columns.
        var border = Enumerable.Range(0, size).Where(i => i < 4 || i >= size - 4).ToList();
        Assert.All(border, i => Assert.All(Enumerable.Range(0, size), j =>
        {
            Assert.False(data.ModuleMatrix[i][j]);
            Assert.False(data.ModuleMatrix[j][i]);
        }));
        // The finder pattern starts right inside the zone.
        Assert.True(data.ModuleMatrix[4][4]);
    }
}
