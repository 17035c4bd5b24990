using System;
using Xunit;
using ZalvaRo;

namespace Tests
{
    public class NGTests
    {
        [Fact]
        public void NumbersAndFlagsConvertInvariantly()
        {
            // Text that does not parse gives 0.
            Assert.Equal(0, NG.StringToInt("x"));
            Assert.Equal("-12", NG.IntToString(-12));
            Assert.Equal(1.5, "1.5".StringToFloat());
            Assert.True(NG.StringToBool("true"));
            // Only lower-case "true" reads as true.
            Assert.False(NG.StringToBool("True"));
            Assert.Equal("false", NG.BoolToString(false));
        }

        [Fact]
        public void DatesAreWrittenWithoutZoneWhenAskedAndReadBack()
        {
            var date = new DateTime(2026, 3, 4, 5, 6, 7);
            // Passing false leaves the zone suffix off.
            Assert.Equal("2026-03-04T05:06:07", NG.DateTimeToString(date, false));
            Assert.Equal(date, NG.StringToDateTime(NG.DateTimeToString(date)));
            // Empty text gives DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, NG.StringToDateTime(""));
        }

        [Fact]
        public void UIDsGiveTheirStorePath()
        {
            // Each character of the id is written as two hex digits: 'a' is 61 and 'b' is 62. The
            // result is padded with zeros.
            Assert.Equal("w6162000000000000000000000000", NG.IdToUID("w", "ab"));
            // The first eight digits after the prefix give four folder levels.
            Assert.Equal("/12/34/56/78/w123456789", NG.PathForUIDUnix("w123456789"));
        }

        [Fact]
        public void FilenamesAreMadeSafe()
        {
            // Umlauts and ß are spelled out and the text is lower-cased. A blank becomes "-" and
            // "?" becomes "_". Passing true keeps the extension's dot.
            Assert.Equal("groesse-maesse_x.txt", NG.SafeFilename("Größe Mäße?x.txt", true));
            Assert.Equal("a_b", NG.SafeFilename("a.b", false));
        }
    }
}
