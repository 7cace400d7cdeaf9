using QR_Coder.Utils;
using Xunit;

namespace QR_Coder.Tests;

public class StringExtensionsTests
{
    [Fact]
    public void EscapeSpecialCharsTurnsEscapesIntoTheirCharacters()
    {
        Assert.Equal("a\nb\rc\td\\e\"f", "a\\nb\\rc\\td\\\\e\"\"f".EscapeSpecialChars());
        // An escaped backslash followed by n stays a backslash and an n.
        Assert.Equal("\\n", "\\\\n".EscapeSpecialChars());
    }
}
