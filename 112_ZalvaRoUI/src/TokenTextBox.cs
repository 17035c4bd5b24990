/*
 * Rich text box that holds text mixed with hyperlink tokens and exchanges it as a small HTML-like
 * string. Pasting is limited to one line of Unicode text, and InsertToken adds links at the caret
 * or around the selection. The Html property serializes through FlowDocumentToHtml and parses
 * through HtmlToFlowDocument, so only text runs and links with an href survive a round trip, all
 * in one paragraph.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ZalvaRo.UI
{
    public class TokenTextBox : RichTextBox
    {
        static TokenTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TokenTextBox), new FrameworkPropertyMetadata(typeof(TokenTextBox)));
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(DataObject_Pasting));
        }


        private void DataObject_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Clipboard content without Unicode text, such as an image, is rejected.
            if (!e.DataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                e.CancelCommand();
                return;
            }

            var s = e.DataObject.GetData(DataFormats.UnicodeText) as string;

            // Text containing line breaks is refused so the content stays on one line.
            if (s == null || s.Contains('\n') || s.Contains('\r'))
            {
                e.CancelCommand();
                return;
            }

            // Forcing plain text drops any formatting carried by the clipboard data.
            e.FormatToApply = DataFormats.UnicodeText;
        }


        public void InsertToken(string url, string text)
        {
            try
            {
                Hyperlink hyperlink;

                // With no selection, a new link showing text is inserted at the caret and the
                // caret is moved past it. With a selection, the selected content becomes the link
                // and text is ignored.
                if (Selection.Text == "")
                {
                    hyperlink = new Hyperlink(new Run(text), Selection.Start);
                    CaretPosition = hyperlink.ElementEnd;
                }
                else
                    hyperlink = new Hyperlink(Selection.Start, Selection.End);

                // An invalid url throws here and is swallowed. In the empty-selection case this
                // leaves an inserted link without NavigateUri, which FlowDocumentToHtml writes as
                // plain text.
                hyperlink.NavigateUri = new Uri(url);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Not a dependency property: each get rebuilds the string from the document, and each set
        /// replaces the document contents.
        /// </summary>
        public string Html
        {
            get { return FlowDocumentToHtml(Document); }
            set { HtmlToFlowDocument(Document, value); }
        }


        internal static void HtmlToFlowDocument(FlowDocument document, string value)
        {
            try
            {
                // Blocks are cleared before parsing, so malformed input or an <a> without href
                // leaves an empty document.
                document.Blocks.Clear();

                // The wrapper element gives fragments like a <a href="u">b</a> a single root. A
                // null value becomes <x></x> and leaves the document empty.
                var root = System.Xml.Linq.XElement.Parse("<x>" + value + "</x>");

                if (root.Nodes().Count() == 0)
                    return;

                var paragraph = new Paragraph();
                // Only text nodes and <a> elements are kept; any other element is dropped together
                // with its content.
                foreach (var node in root.Nodes())
                {
                    var text = node as System.Xml.Linq.XText;
                    if (text != null)
                        InsertText(paragraph, text);

                    var element = node as System.Xml.Linq.XElement;
                    if (element != null && element.Name == "a")
                        InsertLink(paragraph, element);
                }

                document.Blocks.Add(paragraph);
            }
            catch (Exception)
            {
            }
        }


        private static void InsertLink(Paragraph parentParagraph, System.Xml.Linq.XElement element)
        {
            var hyperlink = new Hyperlink(new Run(element.Value));
            hyperlink.NavigateUri = new Uri(element.Attribute("href").Value);

            parentParagraph.Inlines.Add(hyperlink);
        }


        private static void InsertText(Paragraph parentParagraph, System.Xml.Linq.XText text)
        {
            parentParagraph.Inlines.Add(new Run(text.Value));
        }



        internal static string FlowDocumentToHtml(FlowDocument document)
        {
            try
            {
                var root = new System.Xml.Linq.XElement("x");

                foreach (var block in document.Blocks)
                {
                    var paragraph = block as Paragraph;
                    if (paragraph != null)
                        AppendParagraph(root, paragraph);
                }


                // An empty root would serialize as <x />, which the tag stripping below would not
                // remove.
                if (root.Nodes().Count() == 0)
                    return "";

                // Strips the dummy root tags; text is XML-escaped, so "a<b" comes out as "a&lt;b".
                return root.ToString(System.Xml.Linq.SaveOptions.DisableFormatting).Replace("<x>", "").Replace("</x>", "");
            }
            catch (Exception)
            {
                return "";
            }
        }


        private static void AppendParagraph(System.Xml.Linq.XElement parentElement, Paragraph paragraph)
        {
            // Inlines other than Run and Hyperlink, such as line breaks or formatted spans, are
            // dropped.
            foreach (var inline in paragraph.Inlines)
            {
                var run = inline as Run;

                if (run != null)
                    AppendRun(parentElement, run);

                var link = inline as Hyperlink;

                if (link != null)
                    AppendLink(parentElement, link);
            }
        }


        private static void AppendLink(System.Xml.Linq.XElement parentElement, Hyperlink link)
        {
            var element = new System.Xml.Linq.XElement("a");
            if (link.NavigateUri != null)
                element.Add(new System.Xml.Linq.XAttribute("href", link.NavigateUri));

            foreach (var inline in link.Inlines)
            {
                var run = inline as Run;

                if (run != null)
                    AppendRun(element, run);
            }

            // A link without NavigateUri is written as its bare text.
            if (link.NavigateUri != null)
                parentElement.Add(element);
            else
                parentElement.Add(element.Nodes());
        }


        private static void AppendRun(System.Xml.Linq.XElement parentElement, Run run)
        {
            parentElement.Add(new System.Xml.Linq.XText(run.Text));
        }
    }
}
