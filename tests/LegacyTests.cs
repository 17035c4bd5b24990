using System.Linq;
using System.Text;
using LegacyImporter;
using Xunit;
using ZalvaRo;

namespace Tests
{
    /// <summary>
    /// The legacy importer's rules that run without WPF and OleDb: the legacy markup reader (025
    /// CCMLScript) the converters parse paragraphs with, the product data the shop converters read
    /// (025 LegacyProductSpecials, LegacyVariations) and the uid table every converter links
    /// through (133 LegacyObjectMatches). The paragraph converters themselves and TextConverter
    /// reach LegacyProjectImporter or NGPluginParagraph, whose types hold
    /// System.Windows.Media.Color, so they do not load here.
    /// </summary>
    public class LegacyTests
    {
        [Fact]
        public void ParagraphScriptsReadOnlyPrefixedTags()
        {
            // With the "pg." prefix other angle brackets stay plain text.
            CCMLTags tags = new CCMLScript("<b>x</b><pg.param name=\"cols\" value=\"3\">y</pg.param>").GetAllTags();

            Assert.Equal(new[] { CCMLTag.TagTypes.Plain, CCMLTag.TagTypes.Start, CCMLTag.TagTypes.Plain, CCMLTag.TagTypes.End }, tags.Select(t => t.TagType));
            Assert.Equal("<b>x</b>", tags[0].Text);
            Assert.Equal("param", tags[1].BaseTag);
            Assert.Equal(3, tags[1].GetAttributeValueInt("value", 0));
            Assert.Equal(3, tags.FindClosingIndex(1));
        }

        [Fact]
        public void WithoutPrefixASlashMakesAnEndTagAndNestingIsCounted()
        {
            CCMLTags tags = new CCMLScript("<b>1<b>2</b>3</b><i>", "").GetAllTags();

            Assert.Equal(CCMLTag.TagTypes.End, tags[4].TagType);
            Assert.Equal(6, tags.FindClosingIndex(0));
            Assert.Equal(4, tags.FindClosingIndex(2));
            Assert.Equal(-1, tags.FindClosingIndex(7));
        }

        [Fact]
        public void ClosingTagsAreFoundWhateverTheCaseOfTheStartTag()
        {
            CCMLTags tags = new CCMLScript("<B>1<b>2</B>3</b>", "").GetAllTags();

            Assert.Equal(6, tags.FindClosingIndex(0));
            Assert.Equal(4, tags.FindClosingIndex(2));
        }

        [Fact]
        public void AttributeNamesAreLowerCasedAndValuesDecoded()
        {
            CCMLTag tag = new CCMLScript("<pg.link URL=\"x\" caption=\"M&uuml;ller\" cols=4>").GetAllTags().Single();

            Assert.Equal("x", tag.GetAttributeValue("url", ""));
            Assert.Equal("Müller", tag.Attributes["caption"]);
            // Unquoted values run up to the next blank.
            Assert.Equal(4, tag.GetAttributeValueInt("cols", 0));
        }

        [Fact]
        public void EntitiesAreDecodedCaseSensitivelyAndUnknownOnesBecomeASpace()
        {
            Assert.Equal("Grüße & Ä", CCMLTag.RemoveEntities("Gr&uuml;&szlig;e &amp; &Auml;"));
            Assert.Equal("a b", CCMLTag.RemoveEntities("a&#160;b"));
            // An ampersand that opens no entity is kept with the text after it.
            Assert.Equal("a&b", CCMLTag.RemoveEntities("a&b"));
        }

        [Fact]
        public void BuilderStartsWithIsFalseForALongerTest()
        {
            Assert.False(new StringBuilder().StartsWith("<pg."));
            Assert.False(new StringBuilder("<pg").StartsWith("<pg."));
            Assert.True(new StringBuilder("<pg.param>").StartsWith("<pg."));
        }

        [Fact]
        public void ProductSpecialsReadTypesPricesAndComboItems()
        {
            var specials = new LegacyProductSpecials()
            {
                Script = "<pg.param name=\"uiddownload\" value=\"d1\"><pg.param name=\"isservice\" value=\"1\">" +
                         "<pg.special type=\"check\" caption=\"Gravur\" price=\"2.5\">" +
                         "<pg.special type=\"combo\" caption=\"Farbe\" comboitems=\"Rot|1.5||Blau|2||kaputt\">" +
                         "<pg.special caption=\"Name\" maxlen=\"20\">"
            };

            Assert.Equal("d1", specials.DownloadUID);
            Assert.True(specials.IsService);
            Assert.Equal(new[] { LegacyProductSpecial.SpecialTypes.Check, LegacyProductSpecial.SpecialTypes.Combo, LegacyProductSpecial.SpecialTypes.Text },
                specials.Specials.Select(s => s.SpecialType));
            Assert.Equal(2.5, specials.Specials[0].Price);
            // An item without exactly one "|" is dropped.
            Assert.Equal(new[] { "Rot", "Blau" }, specials.Specials[1].ComboItems.Select(c => c.Caption));
            Assert.Equal(new[] { 1.5, 2.0 }, specials.Specials[1].ComboItems.Select(c => c.Price));
            Assert.Equal(20, specials.Specials[2].MaxLen);
        }

        [Fact]
        public void VariationCellsTakeTheirTypePriceAndRebates()
        {
            var variations = new LegacyVariations()
            {
                Script = "<vr:attributeset count=\"1\"><vr:attribute value=\"Größe\"><vr:value value=\"S\"><vr:value value=\"M\"><vr:defaulta value=\"2\">" +
                         "<vr:tr><vr:td><vr:var type=\"details\" mode=\"relative\" price=\"250\" id=\"S-1\" weight=\"500\">" +
                         "<vr:rebateset><vr:rebate from=\"10\" mode=\"percent\" price=\"500\"><vr:rebate from=\"20\" mode=\"bogus\" price=\"1\"></vr:td>" +
                         "<vr:td><vr:var type=\"na\"></vr:td></vr:tr>"
            };

            Assert.Equal(1, variations.AttributeCount);
            Assert.Equal("Größe", variations.Caption[0]);
            Assert.Equal(new[] { "S", "M" }, new[] { variations.Value[0, 0], variations.Value[1, 0] });
            Assert.Equal(2, variations.DefaultA);

            LegacyVariation first = variations.Variation[0, 0];
            Assert.Equal(LegacyVariation.VariationTypes.Details, first.VariationType);
            Assert.Equal(LegacyVariation.PriceModes.Relative, first.PriceMode);
            // Prices come in hundredths, weights in thousandths.
            Assert.Equal(2.5, first.PriceValue);
            Assert.Equal(0.5, first.Weight);
            Assert.Equal("S-1", first.ID);
            Assert.Equal(LegacyVariation.PriceModes.Percent, first.RebatePriceMode[0]);
            Assert.Equal(5, first.RebatePriceValue[0]);
            Assert.Equal(10, first.RebateFrom[0]);
            // An unknown rebate mode keeps the price and counts nothing.
            Assert.Equal(LegacyVariation.PriceModes.Keep, first.RebatePriceMode[1]);
            Assert.Equal(0, first.RebatePriceValue[1]);

            // The closing td moved on to the next cell.
            Assert.Equal(LegacyVariation.VariationTypes.NotAvailable, variations.Variation[1, 0].VariationType);
            Assert.Equal(LegacyVariation.VariationTypes.Basic, variations.Variation[2, 0].VariationType);
        }

        [Fact]
        public void VariationsStopReadingAtTheirAttributeAndValueLimits()
        {
            var variations = new LegacyVariations()
            {
                Script = "<vr:attribute value=\"a\"><vr:attribute value=\"b\"><vr:attribute value=\"c\">" + string.Concat(Enumerable.Repeat("<vr:value value=\"v\">", 33))
            };

            Assert.Equal(new[] { "a", "b" }, variations.Caption);
            variations.Script = "<vr:attribute value=\"a\">" + string.Concat(Enumerable.Repeat("<vr:value value=\"v\">", 33));
            Assert.Equal(32, variations.ValueCount[0]);
        }

        [Fact]
        public void MatchesGiveTheImportedUidOrEmpty()
        {
            var matches = new LegacyObjectMatches();
            LegacyObject added = null;
            matches.MatchAdded += (legacyObject, importedObject) => added = matches.FindByUid(importedObject.ObjectUID).LegacyObject;

            var page = new LegacyPage() { Uid = "L1" };
            matches.Add(page, new NGObject() { ObjectUID = "w1" });
            matches.Add(new LegacyPage() { Uid = "L1" }, new NGObject() { ObjectUID = "w2" });

            // The handler already finds the pair it is told about.
            Assert.NotNull(added);
            // A uid added twice gives its first match.
            Assert.Equal("w1", matches.LegacyUidToUid("L1"));
            Assert.Same(page, matches.FindByLegacyUid("L1").LegacyObject);
            Assert.Equal("", matches.LegacyUidToUid("L2"));
            Assert.Equal("", matches.LegacyUidToUid(""));
        }
    }
}
