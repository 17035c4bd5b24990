/*
 * Holds converter output as a list of results, each pairing a saved paragraph with an optional tab
 * caption. List-level properties describe the whole group: its block type, section caption and
 * open state.
 */
using System.Collections.Generic;
using ZalvaRo;

namespace LegacyImporter
{
    public class LegacyParagraphConverterResult
    {
        public NGPluginParagraph Paragraph
        {
            get;
            set;
        }
        public string TabCaption
        {
            get;
            set;
        }
        public LegacyParagraphConverterResult()
        {
            TabCaption = "";
        }
        public LegacyParagraphConverterResult(NGPluginParagraph paragraph)
            : this()
        {
            Paragraph = paragraph;
        }
    }

    public class LegacyParagraphConverterResults : List<LegacyParagraphConverterResult>
    {
        /// <summary>
        /// Shared by converters and TextBlock, which tag both single text blocks and whole result
        /// groups with these values. For example, the tab converter sets StartSectionTab or
        /// EndSection.
        /// </summary>
        public enum BlockTypes
        {
            Standard,
            Column,
            Tab,
            ListItem,
            StartSectionTab,
            StartSectionAccordion,
            EndSection,
            Table,
            TableRow,
            TableColumn
        }

        public BlockTypes BlockType { get; set; }
        public string TabCaption { get; set; }
        public bool IsOpen { get; set; }

        public LegacyParagraphConverterResults()
        {
            TabCaption = "";
            BlockType = BlockTypes.Standard;
            IsOpen = false;
        }

        /// <summary>
        /// Wraps a bare paragraph in a result whose TabCaption is empty.
        /// </summary>
        public void Add(NGPluginParagraph paragraph)
        {
            this.Add(new LegacyParagraphConverterResult(paragraph));
        }
    }

}
