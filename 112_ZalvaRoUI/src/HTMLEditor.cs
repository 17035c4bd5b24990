/*
 * Converts between a WPF FlowDocument and a small HTML subset, and declares the routed commands an
 * HTML editor control exposes. For output, XamlToHtml walks blocks, then paragraphs, then inlines,
 * and builds an XmlDocument; GetHtmlInlineStyle gathers each element's locally set properties into
 * an HTMLInlineStyle, which becomes either a simple tag or a style attribute. For input,
 * HtmlToXaml parses the markup as XML under an added html root, maps tags back to Paragraph, Bold,
 * Italic, Underline, Hyperlink, Span and LineBreak, and ApplyXamlStyle turns style attributes back
 * into dependency property values. The static FontFamilies list is consulted in both directions,
 * so a font outside it is dropped either way.
 */
namespace ZalvaRo.UI;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Xml;
using System.Globalization;

/// <summary>
/// Each field is a RoutedUICommand with a display text, a name and HTMLEditor as owner type; the
/// commands carry no behaviour of their own and do something only where a command binding handles
/// them.
/// </summary>
public static class HTMLEditorCommands
{
	public static readonly RoutedUICommand EditHyperlink = new RoutedUICommand("Edit Hyperlink", "EditHyperlink", typeof(HTMLEditor));
	public static readonly RoutedUICommand RemoveHyperlink = new RoutedUICommand("Remove Hyperlink", "RemoveHyperlink", typeof(HTMLEditor));
	public static readonly RoutedUICommand SetColor = new RoutedUICommand("Set Color", "SetColor", typeof(HTMLEditor));
	public static readonly RoutedUICommand RemoveDirectFormats = new RoutedUICommand("Remove direct formats", "RemoveDirectFormats", typeof(HTMLEditor));
	public static readonly RoutedUICommand ExtractKeyword = new RoutedUICommand("ExtractKeyword", "ExtractKeyword", typeof(HTMLEditor));
	public static readonly RoutedUICommand IncreaseIndent = new RoutedUICommand("IncreaseIndent", "IncreaseIndent", typeof(HTMLEditor));
	public static readonly RoutedUICommand DecreaseIndent = new RoutedUICommand("DecreaseIndent", "DecreaseIndent", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertParagraphBreak = new RoutedUICommand("InsertParagraphBreak", "InsertParagraphBreak", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertLineBreak = new RoutedUICommand("InsertLineBreak", "InsertLineBreak", typeof(HTMLEditor));
	
	public static readonly RoutedUICommand InsertProtectedSpace = new RoutedUICommand("InsertProtectedSpace", "InsertProtectedSpace", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertDash = new RoutedUICommand("InsertDash", "InsertDash", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertEllipsis = new RoutedUICommand("InsertEllipsis", "InsertEllipsis", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertBeginQuote = new RoutedUICommand("InsertBeginQuote", "InsertBeginQuote", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertEndQuote = new RoutedUICommand("InsertEndQuote", "InsertBeginQuote", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertRightFacingChevrons = new RoutedUICommand("InsertRightFacingChevrons", "InsertRightFacingChevrons", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertLeftFacingChevrons = new RoutedUICommand("InsertLeftFacingChevrons", "InsertLeftFacingChevrons", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertCopyright = new RoutedUICommand("InsertCopyright", "InsertCopyright", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertMultiplication = new RoutedUICommand("InsertMultiplication", "InsertMultiplication", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertDivision = new RoutedUICommand("InsertDivision", "InsertDivision", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertOneQuarter = new RoutedUICommand("InsertOneQuarter", "InsertOneQuarter", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertOneHalf = new RoutedUICommand("InsertOneHalf", "InsertOneHalf", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertThreeQuarters = new RoutedUICommand("InsertThreeQuarters", "InsertThreeQuarters", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertArrowLeft = new RoutedUICommand("InsertArrowLeft", "InsertArrowLeft", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertArrowRight = new RoutedUICommand("InsertArrowRight", "InsertArrowRight", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertArrowUp = new RoutedUICommand("InsertArrowUp", "InsertArrowUp", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertArrowDown = new RoutedUICommand("InsertArrowDown", "InsertArrowDown", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertArrowLeftRight = new RoutedUICommand("InsertArrowLeftRight", "InsertArrowLeftRight", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertArrowUpDown = new RoutedUICommand("InsertArrowUpDown", "InsertArrowUpDown", typeof(HTMLEditor));
	public static readonly RoutedUICommand InsertLoremIpsum = new RoutedUICommand("InsertLoremIpsum", "InsertLoremIpsum", typeof(HTMLEditor));
	public static readonly RoutedUICommand PastePlainText = new RoutedUICommand("PastePlainText", "PastePlainText", typeof(HTMLEditor));
}

/// <summary>
/// Holds no instance state, so one instance can be reused for any number of conversions; the only
/// shared data are the public static lists below.
/// </summary>
public class HTMLSerializer
{
	#region xaml -> html
	/// <summary>
	/// Returns an HTML fragment of p elements without the html wrapper, or an empty string when the
	/// document has no visible text.
	/// </summary>
	public string XamlToHtml(FlowDocument flowDocument) {
		TextRange textRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
		// Only CR, LF and plain spaces are removed, so a document holding nothing but those counts
		// as empty, while a tab or a non-breaking space still counts as content.
		string strippedText = textRange.Text.Replace("\r", "").Replace("\n", "").Replace(" ", "");
		if (strippedText == "") {
			// nothing else there => return empty string
			return "";
		}

		XmlDocument htmlDocument = new XmlDocument();

		AppendHtmlRootNode(flowDocument, htmlDocument);

		string htmlText = htmlDocument.OuterXml;
		// The root is built only to hold the paragraphs and is cut off here:
		// "<html><p>Hi</p></html>" loses its first 6 and last 7 characters and yields "<p>Hi</p>".
		if (htmlText.StartsWith("<html>") && htmlText.EndsWith("</html>")) {
			htmlText = htmlText.Substring(6, htmlText.Length - 6 - 7);
		}
		else { 
			// Reached when the root got no children, because OuterXml then writes the self-closed
			// form "<html />", which fails the StartsWith test.
			htmlText = "";
		}
		return htmlText;
	}

	private void AppendHtmlRootNode(FlowDocument flowDocument, XmlDocument htmlDocument) {
		XmlNode rootNode = htmlDocument.CreateElement(HTMLTag.Html);
		AppendHtmlParagraphNodes(flowDocument.Blocks, rootNode);
		htmlDocument.AppendChild(rootNode);
	}

	/// <summary>
	/// Only Paragraph and List blocks are written; any other block type, such as a Section or a
	/// Table, is skipped together with its content.
	/// </summary>
	private void AppendHtmlParagraphNodes(BlockCollection blocks, XmlNode rootNode) {
		foreach (Block block in blocks) {
			Paragraph paragraph = block as Paragraph;
			if (paragraph != null) {
				AppendHtmlParagraphNode(paragraph, rootNode);
			}
			List list = block as List;
			if (list != null) {
				// List items are flattened: every block inside an item is appended straight under
				// the root, so the HTML holds plain p elements with no list markup; nested lists
				// recurse the same way.
				ScanListItems(list.ListItems, rootNode);
			}
		}
	}

	private void ScanListItems(ListItemCollection listItemCollection, XmlNode rootNode)
	{
		foreach (ListItem listItem in listItemCollection) {
			AppendHtmlParagraphNodes(listItem.Blocks, rootNode);
		}
	}

	/// <summary>
	/// Paragraph-level properties such as text-align and padding-left end up in the p element's
	/// style attribute, because GetHtmlInlineStyle also reads the Block properties.
	/// </summary>
	private void AppendHtmlParagraphNode(Paragraph paragraph, XmlNode parentNode) {
		XmlElement pNode = parentNode.OwnerDocument.CreateElement(HTMLTag.P);

		// apply paragraph styles
		HTMLInlineStyle style = GetHtmlInlineStyle(paragraph);
		if (!style.IsEmpty) {
			XmlAttribute styleAttribute = pNode.OwnerDocument.CreateAttribute(HTMLAttribute.Style);
			styleAttribute.Value = style.ToString();
			pNode.Attributes.Append(styleAttribute);
		}

		// Returning here skips AppendChild, so a paragraph with no inlines is left out of the
		// output entirely, even if it carries a style.
		if (paragraph.Inlines.Count == 0) {
			// p without content
			return;
		}

		// Hyperlink, Bold, Italic and Underline all derive from Span and take the Span branch;
		// inlines of any other type, such as an InlineUIContainer, produce nothing.
		foreach (Inline inline in paragraph.Inlines) {
			var run = inline as Run;
			var span = inline as Span;
			var lineBreak = inline as LineBreak;
			if (run != null) {
				// <span> or pure text
				AppendHtmlSpanNode(run, pNode);
			}
			if (span != null) {
				AppendHtmlSpanNode(span, pNode);
			}
			if (lineBreak != null) {
				AppendHtmlLineBreak(pNode);
			}
		}

		// The p element is attached only after its children are built, so an early return above
		// leaves the tree untouched.
		parentNode.AppendChild(pNode);
	}

	private void AppendHtmlLineBreak(XmlNode paragraphNode) {
		XmlElement lineBreakNode = paragraphNode.OwnerDocument.CreateElement(HTMLTag.Br);
		paragraphNode.AppendChild(lineBreakNode);
	}

	/// <summary>
	/// An unstyled run becomes a bare text node, so the common case adds no markup; a styled run
	/// becomes one element holding its text.
	/// </summary>
	private void AppendHtmlSpanNode(Run run, XmlNode parentNode)
	{
		HTMLInlineStyle styles = GetHtmlInlineStyle(run);
		XmlNode spanNode;
		if (!styles.IsEmpty)
		{
			spanNode = CreateHtmlSpanWithInlineStyle(styles, parentNode);

			// InnerText stores the text as a text node, so characters such as < and & are escaped
			// when OuterXml is written.
			spanNode.InnerText = run.Text;
		}
		else
		{
			spanNode = parentNode.OwnerDocument.CreateTextNode(run.Text);
		}
		parentNode.AppendChild(spanNode);
	}

	/// <summary>
	/// A dedicated tag is picked only when the style has exactly one property: a run that is bold
	/// and also sized, for example, becomes span with style "font-weight:bold;font-size:14px"
	/// instead of strong.
	/// </summary>
	private XmlNode CreateHtmlSpanWithInlineStyle(HTMLInlineStyle inlineStyle, XmlNode parentNode) {
		XmlNode node;

		// use HTML simple tags whenever possible
		if (inlineStyle.IsSimpleBold)
		{
			node = parentNode.OwnerDocument.CreateElement(HTMLTag.Strong);
		}
		else if (inlineStyle.IsSimpleItalic)
		{
			node = parentNode.OwnerDocument.CreateElement(HTMLTag.Em);
		}
		else if (inlineStyle.IsSimpleUnderline)
		{
			node = parentNode.OwnerDocument.CreateElement(HTMLTag.U);
		}
		else
		{
			node = parentNode.OwnerDocument.CreateElement(HTMLTag.Span);
			AppendHtmlStyleToSpan(inlineStyle, node);
		}

		return node;
	}

	/// <summary>
	/// An empty style adds no attribute, so the element stays a bare span.
	/// </summary>
	private static void AppendHtmlStyleToSpan(HTMLInlineStyle inlineStyle, XmlNode spanNode) {
		if (inlineStyle.Count > 0) {
			XmlAttribute spanStyleAttribute = spanNode.OwnerDocument.CreateAttribute(HTMLAttribute.Style);
			spanStyleAttribute.Value = inlineStyle.ToString();

			spanNode.Attributes.Append(spanStyleAttribute);
		}
	}

	/// <summary>
	/// Writes href from NavigateUri and a title attribute only when the Tag holds link properties
	/// with a non-empty Title; the link's formatting properties are not written onto the a element.
	/// </summary>
	private XmlNode CreateHtmlHyperlink(HTMLInlineStyle inlineStyle, XmlNode parentNode, Hyperlink hyperlink) {
		XmlNode hyperlinkNode = parentNode.OwnerDocument.CreateElement(HTMLTag.A);
		if (hyperlink.NavigateUri != null) {
			XmlAttribute hrefAttribute = parentNode.OwnerDocument.CreateAttribute(HTMLAttribute.HRef);
			hrefAttribute.Value = hyperlink.NavigateUri.ToString();
			hyperlinkNode.Attributes.Append(hrefAttribute);
		}
		var linkProperties = hyperlink.Tag as NGLink.LinkProperties;
		if (linkProperties != null && linkProperties.Title != "") {
			XmlAttribute titleAttribute = parentNode.OwnerDocument.CreateAttribute(HTMLAttribute.Title);
			titleAttribute.Value = linkProperties.Title;
			hyperlinkNode.Attributes.Append(titleAttribute);
		}
		return hyperlinkNode;
	}

	/// <summary>
	/// Writes a span-like inline and recurses into its children, so nested Bold, Italic and
	/// Hyperlink elements become nested HTML elements.
	/// </summary>
	private void AppendHtmlSpanNode(Span span, XmlNode parentNode) {
		HTMLInlineStyle styles = GetHtmlInlineStyle(span);
		// A span without children produces no node at all, so empty formatting wrappers disappear
		// from the output.
		if (span.Inlines.Count == 0) {
			// <span/> without content
			return;
		}

		XmlNode spanNode;
		// A hyperlink is checked before the style, so a formatted hyperlink still becomes a plain
		// a element.
		var hyperlink = span as Hyperlink;
		if (hyperlink != null) {
			spanNode = CreateHtmlHyperlink(styles, parentNode, hyperlink);
			parentNode.AppendChild(spanNode);
		}
		else if (!styles.IsEmpty) {
			spanNode = CreateHtmlSpanWithInlineStyle(styles, parentNode);
			parentNode.AppendChild(spanNode);
		}
		else {
			// avoid unnecessary spans
			spanNode = parentNode;
		}

		// When no wrapper element was created, spanNode is the parent itself, so the children of
		// an unstyled span are lifted one level up.
		foreach (Inline inline in span.Inlines) {
			var run = inline as Run;
			var childSpan = inline as Span;
			var lineBreak = inline as LineBreak;
			if (run != null) {
				// nested <span> or text
				AppendHtmlSpanNode(run, spanNode);
			}
			if (childSpan != null) {
				AppendHtmlSpanNode(childSpan, spanNode);
			}
			if (lineBreak != null) {
				AppendHtmlLineBreak(spanNode);
			}
		}
	}

	/// <summary>
	/// Reads only values set directly on the element with ReadLocalValue, so inherited or
	/// style-applied values are not written; the result holds at most one entry per CSS property.
	/// </summary>
	private HTMLInlineStyle GetHtmlInlineStyle(TextElement textElement) {

		HTMLInlineStyle style = new HTMLInlineStyle();

		// The element type sets a default first; a local value read below overwrites the same key,
		// so a Bold with a local FontWeight of Normal ends up as "font-weight:normal".
		if (textElement is Bold) {
			style[CSSAttribute.FontWeight] = CSSValue.Bold;
		}

		if (textElement is Italic) {
			style[CSSAttribute.FontStyle] = CSSValue.Italic;
		}

		if (textElement is Underline)
		{
			style[CSSAttribute.TextDecoration] = CSSValue.Underline; 
		}


		// font weight
		object fontWeightValue = textElement.ReadLocalValue(TextElement.FontWeightProperty);
		if (fontWeightValue != DependencyProperty.UnsetValue) {
			FontWeight fontWeight = (FontWeight)fontWeightValue;

			// Only Bold and Normal are mapped; other weights such as SemiBold leave the key as the
			// type check above set it, or absent.
			if (fontWeight == FontWeights.Bold) {
				style[CSSAttribute.FontWeight] = CSSValue.Bold;
			}
			else if (fontWeight == FontWeights.Normal) {
				style[CSSAttribute.FontWeight] = CSSValue.Normal;
			}
		}

		// font  style
		object fontStyleValue = textElement.ReadLocalValue(TextElement.FontStyleProperty);
		if (fontStyleValue != DependencyProperty.UnsetValue) {
			FontStyle fontStyle = (FontStyle)fontStyleValue;

			if (fontStyle == FontStyles.Italic) {
				style[CSSAttribute.FontStyle] = CSSValue.Italic;
			}
			else if (fontStyle == FontStyles.Normal) {
				style[CSSAttribute.FontStyle] = CSSValue.Normal;
			}
		}

		// text decorations
		object textDecorationsValue = textElement.ReadLocalValue(Inline.TextDecorationsProperty);
		if (textDecorationsValue != DependencyProperty.UnsetValue) {
			TextDecorationCollection textDecorations = (TextDecorationCollection)textDecorationsValue;

			// Any underline in the collection gives "underline"; a local collection without one,
			// including an empty one, is written as "none".
			if (IsTextDecorationUnderline(textDecorations))
			{
				style[CSSAttribute.TextDecoration] = CSSValue.Underline;
			}
			else 
			{
				style[CSSAttribute.TextDecoration] = CSSValue.None;
			}

		}

		// font family
		object fontFamilyValue = textElement.ReadLocalValue(TextElement.FontFamilyProperty);
		if (fontFamilyValue != DependencyProperty.UnsetValue)
		{
			FontFamily fontFamily = (FontFamily)fontFamilyValue;
			// A font family is written only when its name appears in FontFamilies, so other fonts
			// fall back to whatever the HTML consumer uses.
			if (FindFontFamily(fontFamily.ToString()) != null)
			{
				style[CSSAttribute.FontFamily] = fontFamily.ToString();
			}
		}

		// font size
		object fontSizeValue = textElement.ReadLocalValue(TextElement.FontSizeProperty);
		// Sizes are rounded to whole pixels with invariant formatting, so 13.6 becomes "14px" and
		// 13.4 becomes "13px" whatever the UI culture.
		if (fontSizeValue != DependencyProperty.UnsetValue) {
			double fontSize = (double)fontSizeValue;

			// convert to int and add "px" postfix
			string fontSizeString = string.Format(CultureInfo.InvariantCulture, "{0}px", Math.Round(fontSize));
			style[CSSAttribute.FontSize] = fontSizeString;
		}

		// font color
		object fontColorValue = textElement.ReadLocalValue(TextElement.ForegroundProperty);
		if (fontColorValue != DependencyProperty.UnsetValue)
		{
			// Only solid colours are written; a gradient or other brush set locally produces no
			// color entry.
			if (fontColorValue is SolidColorBrush brush)
			{
				style[CSSAttribute.Color] = "#" + NGColor.ConvertRGBToWebColor(brush.Color);
			}
		}

		// alignment
		object alignmentValue = textElement.ReadLocalValue(Block.TextAlignmentProperty);
		if (alignmentValue != DependencyProperty.UnsetValue) {
			TextAlignment alignment = (TextAlignment)alignmentValue;

			// Left alignment writes nothing, so it is restored on input as the default rather than
			// as an explicit value.
			switch (alignment) {
				case TextAlignment.Right:
					style[CSSAttribute.TextAlign] = CSSValue.Right;
					break;

				case TextAlignment.Center:
					style[CSSAttribute.TextAlign] = CSSValue.Center;
					break;

				case TextAlignment.Justify:
					style[CSSAttribute.TextAlign] = CSSValue.Justify;
					break;
			}
		}

		// padding left
		object marginValue = textElement.ReadLocalValue(Block.MarginProperty);
		if (marginValue != DependencyProperty.UnsetValue)
		{
			Thickness margin = (Thickness)marginValue;
			// A NaN or non-positive left margin produces nothing; a left margin of 30.4 is written
			// as "padding-left:30px" and the other sides are ignored.
			if (!double.IsNaN(margin.Left) && margin.Left > 0)
			{
				style[CSSAttribute.PaddingLeft] = Math.Round(margin.Left).ToString() + "px";
			}
		}

		return style;
	}

	/// <summary>
	/// Matches by the exact, case-sensitive name string that FontFamily.ToString returns, and
	/// returns null when no listed family matches.
	/// </summary>
	private FontFamily? FindFontFamily(string fontFamilyName)
	{
		foreach (FontFamily fontFamily in FontFamilies)
		{
			if (fontFamily.ToString() == fontFamilyName) {
				return fontFamily;
			}
		}
		return null;
	}

	/// <summary>
	/// Scans the whole collection and reports true if any decoration sits at the Underline
	/// location.
	/// </summary>
	private bool IsTextDecorationUnderline(TextDecorationCollection? textDecorations)
	{
		bool isUnderline = false;
		foreach (TextDecoration td in textDecorations)
		{
			if (td.Location == TextDecorationLocation.Underline) {
				isUnderline = true;
			}
		}
		return isUnderline;
	}

	/// <summary>
	/// Font families that survive conversion in both directions; a family name must match an entry
	/// here exactly to be written or read.
	/// </summary>
	public static FontFamily[] FontFamilies = {
		new FontFamily("Amarante"),
		new FontFamily("Arial"),
		new FontFamily("Archivo Black"),
		new FontFamily("Arvo"),
		new FontFamily("Barlow"),
		new FontFamily("Calibri"),
		new FontFamily("Cambria"),
		new FontFamily("Corbel"),
		new FontFamily("Cormorant"),
		new FontFamily("Courgette"),
		new FontFamily("Courier New"),
		new FontFamily("Dosis"),
		new FontFamily("Fira Sans"),
		new FontFamily("Fjalla One"),
		new FontFamily("Georgia"),
		new FontFamily("Inter"),
		new FontFamily("Lato"),
		new FontFamily("Libre Franklin"),
		new FontFamily("Lobster"),
		new FontFamily("Merriweather"),
		new FontFamily("Montserrat"),
		new FontFamily("Noto Serif"),
		new FontFamily("Noto Sans"),
		new FontFamily("Open Sans"),
		new FontFamily("Pinyon Script"),
		new FontFamily("Playfair Display"),
		new FontFamily("Pompiere"),
		new FontFamily("Proza Libre"),
		new FontFamily("PT Sans"),
		new FontFamily("Quicksand"),
		new FontFamily("Raleway"),
		new FontFamily("Roboto"),
		new FontFamily("Roboto Slab"),
		new FontFamily("Rubik"),
		new FontFamily("Signika"),
		new FontFamily("Source Sans Pro"),
		new FontFamily("Source Serif Pro"),
		new FontFamily("Spline Sans"),
		new FontFamily("Tahoma"),
		new FontFamily("Times New Roman"),
		new FontFamily("Trebuchet MS"),
		new FontFamily("Verdana"),
		new FontFamily("Vollkorn")
	};
	/// <summary>
	/// Every name here also appears in FontFamilies, so these fonts are also kept by the
	/// conversions.
	/// </summary>
	public static FontFamily[] DesktopFontFamilies = {
		new FontFamily("Arial"),
		new FontFamily("Calibri"),
		new FontFamily("Cambria"),
		new FontFamily("Corbel"),
		new FontFamily("Courier New"),
		new FontFamily("Georgia"),
		new FontFamily("Tahoma"),
		new FontFamily("Times New Roman"),
		new FontFamily("Trebuchet MS"),
		new FontFamily("Verdana")
	};
	/// <summary>
	/// Ascending size values from 8 to 128.
	/// </summary>
	public static double[] FontSizes = { 8.0, 9.0, 10.0, 11.0, 12.0, 13.0, 14.0, 15.0, 16.0, 17.0, 18.0, 20.0, 22.0, 24.0, 26.0, 28.0, 32.0, 36.0, 48.0, 72.0, 96.0, 128.0 };

	/// <summary>
	/// Tag names compared against XmlElement.Name on input, so matching is case-sensitive: "P" or
	/// "STRONG" is not recognised.
	/// </summary>
	public class HTMLTag
	{
		public const string P = "p";
		public const string Html = "html";
		public const string Strong = "strong";
		public const string Em = "em";
		public const string Span = "span";
		public const string U = "u";
		public const string A = "a";
		public const string Br = "br";
	}

	public class HTMLAttribute
	{
		public const string Style = "style";
		public const string HRef = "href";
		public const string Title = "title";
	}

	public class CSSAttribute
	{
		public const string TextAlign = "text-align";
		public const string FontWeight = "font-weight";
		public const string FontStyle = "font-style";
		public const string FontFamily = "font-family";
		public const string FontSize = "font-size";
		public const string TextDecoration = "text-decoration";
		public const string Color = "color";
		public const string PaddingLeft = "padding-left";
	}

	/// <summary>
	/// Lower-case CSS values; ApplyXamlStyle compares them with exact string equality.
	/// </summary>
	public class CSSValue
	{
		public const string Right = "right";
		public const string Center = "center";
		public const string Justify = "justify";
		public const string Bold = "bold";
		public const string Normal = "normal";
		public const string Italic = "italic";
		public const string Underline = "underline";
		public const string None = "none";
	}

	/// <summary>
	/// Supports HTML 4.0 style attribute.
	///
	/// Helps managing and manipulating inline styles consisting of
	/// CSS properties such as (incomplete list):
	/// font-weight: bold
	/// font-style: italic
	/// font-size: 12px
	/// text-decoration: underline
	/// text-align
	///
	/// CSS properties and values are not validated.
	/// </summary>
	public class HTMLInlineStyle {

		/// <summary>
		/// Maps a CSS property name to its value, so each property appears at most once.
		/// </summary>
		private Dictionary<string, string> styles = new Dictionary<string, string>();

		public HTMLInlineStyle() {}

		public HTMLInlineStyle(string css) {
			CSS = css;
		}

		/// <summary>
		/// A missing property reads as an empty string rather than throwing, which is why callers
		/// test against "" instead of checking for a key; setting replaces any earlier value.
		/// </summary>
		public string this[string property]
		{
			get
			{
				if (styles.ContainsKey(property)) return styles[property];
				return "";
			}
			set
			{
				styles[property] = value;
			}
		}

		public override string ToString()
		{
			return CSS;
		}

		/// <summary>
		/// True only when font-weight bold is the single entry; any second property makes this
		/// false and sends the caller to a styled span.
		/// </summary>
		public bool IsSimpleBold
		{
			get
			{
				if (styles.Count == 1 && this["font-weight"] == "bold") return true;
				else return false;
			}
		}

		public bool IsSimpleItalic
		{
			get
			{
				if (styles.Count == 1 && this["font-style"] == "italic") return true;
				else return false;
			}
		}

		public bool IsSimpleUnderline
		{
			get
			{
				if (styles.Count == 1 && this["text-decoration"] == "underline") return true;
				else return false;
			}
		}

		public int Count
		{
			get { return styles.Count; }
		}

		public bool IsEmpty
		{
			get
			{
				return Count == 0;
			}
		}

		/// <summary>
		/// The getter joins entries as "key:value" with ";" between them and no trailing separator,
		/// e.g. "font-weight:bold;font-size:14px".
		/// </summary>
		public string CSS
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				foreach (KeyValuePair<string, string> kvp in styles) {
					if (builder.Length > 0) builder.Append(";");
					builder.AppendFormat("{0}:{1}", kvp.Key, kvp.Value);
				}

				return builder.ToString();
			}
			set
			{
				styles.Clear();
				// Statements are split on ";" then ":" with no trimming, so key and value are kept
				// exactly as written; a statement without a colon, such as the empty piece after a
				// trailing semicolon, is skipped.
				foreach (string statement in value.Split(';')) {
					// e.g. 'font-weight: bold'
					string[] pair = statement.Split(':');
					if (pair.Length < 2) continue;
					// Add throws when the same property name appears twice in the string, and only
					// the text between the first and second colon is kept as the value.
					styles.Add(pair[0], pair[1]);
				}
			}
		}
	}
	#endregion

	#region xaml <- html
	/// <summary>
	/// Converts a html formatted text into a flow document
	/// </summary>
	public FlowDocument HtmlToXaml(string html) {

		FlowDocument flowDocument = new FlowDocument();

		// An empty string gives an empty document without parsing; any other input must be
		// well-formed XML once wrapped, or LoadXml throws an XmlException.
		if (html != string.Empty) {
			var htmlDocument = new XmlDocument();
			// The wrapper gives the fragment a single root, so a sequence of sibling p elements
			// parses as one document.
			htmlDocument.LoadXml($"<{HTMLTag.Html}>{html}</{HTMLTag.Html}>");

			AppendXamlParagraphs(htmlDocument, flowDocument);
		}

		return flowDocument;
	}


	private void AppendXamlParagraphs(XmlDocument htmlDocument, FlowDocument flowDocument) {
		// Only direct children of the root are examined, so text or elements outside a p at the
		// top level are dropped.
		foreach (XmlNode node in htmlDocument.DocumentElement.ChildNodes) {
			var parentNode = node as XmlElement;
			if (parentNode != null && parentNode.Name == HTMLTag.P) {
				AppendXamlParagraph(parentNode, flowDocument);
			}
		}
	}

	private void AppendXamlParagraph(XmlElement parentNode, FlowDocument flowDocument) {
		var paragraph = new Paragraph();
		// Styling the Paragraph itself lets text-align and padding-left land on Block properties,
		// mirroring how XamlToHtml writes them.
		ApplyXamlStyle(parentNode, paragraph);

		AppendXamlInlines(parentNode, paragraph.Inlines);

		flowDocument.Blocks.Add(paragraph);
	}

	private void AppendXamlInlines(XmlElement parentNode, InlineCollection inlines) {
		// Text nodes become runs and elements become inlines; other node kinds, such as comments
		// or CDATA sections, are ignored.
		foreach (XmlNode node in parentNode.ChildNodes) {
			var textNode = node as XmlText;
			var element = node as XmlElement;

			if (textNode != null) {
				AppendXamlRun(textNode, inlines);
			}

			if (element != null) {
				AppendXamlSpan(element, inlines);
			}
		}
	}

	/// <summary>
	/// Appends a new XAML span (a XAML inline element)
	/// </summary>
	private void AppendXamlSpan(XmlElement inlineSpan, InlineCollection inlines)
	{
		// Unknown tag names leave span null, so such an element is dropped together with
		// everything inside it.
		Span span = null;
		switch (inlineSpan.Name)
		{
			case HTMLTag.Strong:
				span = new Bold();
				break;

			case HTMLTag.Em:
				span = new Italic();
				break;

			case HTMLTag.U:
				span = new Underline();
				break;

			case HTMLTag.A:
				span = CreateXamlHyperlink(inlineSpan);
				break;

			case HTMLTag.Span:
				span = new Span();
				// Only span elements have their style attribute read; a style attribute on strong,
				// em, u or a is ignored, which matches the output side that writes styles only on
				// span.
				ApplyXamlStyle(inlineSpan, span);
				break;

			// A br is added directly and its children, if any, are not read.
			case HTMLTag.Br:
				LineBreak lineBreak = new LineBreak();
				inlines.Add(lineBreak);
				break;
		}

		// Children are filled in before the span is added to its parent collection, giving the
		// nested structure in one recursive pass.
		if (span != null) {
			AppendXamlInlines(inlineSpan, span.Inlines);
			inlines.Add(span);
		}
	}

	private static Span CreateXamlHyperlink(XmlElement inlineSpan) {
		var hyperlink = new Hyperlink();
		XmlAttribute hrefAttribute = inlineSpan.Attributes[HTMLAttribute.HRef];
		// new Uri throws for an href it cannot parse as an absolute URI; the empty catch keeps the
		// hyperlink and its text, just without NavigateUri.
		try {
			if (hrefAttribute != null) {
				hyperlink.NavigateUri = new Uri(hrefAttribute.Value);
			}
		}
		catch {;}
		// Recreates the link properties object that CreateHtmlHyperlink reads the title from, so a
		// title attribute survives a round trip.
		XmlAttribute titleAttribute = inlineSpan.Attributes[HTMLAttribute.Title];
		if (titleAttribute != null) {
			var linkProperties = new NGLink.LinkProperties();
			linkProperties.Title = titleAttribute.Value;
			hyperlink.Tag = linkProperties;
		}
		return hyperlink;
	}

	/// <summary>
	/// Appends a new XAML text run
	/// </summary>
	private void AppendXamlRun(XmlText inlineText, InlineCollection inlines)
	{
		// InnerText holds the unescaped text, so "&amp;" in the markup becomes "&" in the run.
		inlines.Add(new Run(inlineText.InnerText));
	}

	/// <summary>
	/// Does nothing without a style attribute; each recognised property is set with SetValue, so it
	/// becomes a local value that GetHtmlInlineStyle will read back on the next save.
	/// </summary>
	private void ApplyXamlStyle(XmlElement parentNode, TextElement textElement) {
		var styleAttribute = parentNode.Attributes[HTMLAttribute.Style];
		if (styleAttribute != null) {
			var style = new HTMLInlineStyle(styleAttribute.Value);

			switch (style[CSSAttribute.TextAlign]) {
				case CSSValue.Right:
					textElement.SetValue(Block.TextAlignmentProperty, TextAlignment.Right);
					break;

				case CSSValue.Center:
					textElement.SetValue(Block.TextAlignmentProperty, TextAlignment.Center);
					break;

				case CSSValue.Justify:
					textElement.SetValue(Block.TextAlignmentProperty, TextAlignment.Justify);
					break;
			}

			switch (style[CSSAttribute.FontWeight])
			{
				case CSSValue.Bold:
					textElement.SetValue(TextElement.FontWeightProperty, FontWeights.Bold);
					break;

				case CSSValue.Normal:
					textElement.SetValue(TextElement.FontWeightProperty, FontWeights.Normal);
					break;
			}

			switch (style[CSSAttribute.FontStyle])
			{
				case CSSValue.Italic:
					textElement.SetValue(TextElement.FontStyleProperty, FontStyles.Italic);
					break;

				case CSSValue.Normal:
					textElement.SetValue(TextElement.FontStyleProperty, FontStyles.Normal);
					break;
			}

			// Only "underline" is applied; "none" and any other value leave the decorations
			// untouched.
			string textDecoration = style[CSSAttribute.TextDecoration];
			if (textDecoration == CSSValue.Underline)
			{
				textElement.SetValue(Inline.TextDecorationsProperty, TextDecorations.Underline);
			}

			// ParseFontSize returns 0 for anything it cannot read, so 0 stands for "not given" and
			// an explicit "0px" is ignored too.
			double fontSize = ParseFontSize(style[CSSAttribute.FontSize]);
			if (fontSize != 0)
			{
				textElement.SetValue(TextElement.FontSizeProperty, fontSize);
			}

			// padding-left goes through the same whole-pixel parser as font-size, so "30px" gives
			// 30 while "30.5px" or "2em" gives nothing.
			double paddingLeft = ParseFontSize(style[CSSAttribute.PaddingLeft]);
			if (paddingLeft != 0)
			{
				// Only the left side is set; the NaN sides mirror the NaN check that
				// GetHtmlInlineStyle applies when writing the margin.
				textElement.SetValue(Block.MarginProperty, new Thickness(paddingLeft, double.NaN, double.NaN, double.NaN));
			}

			string color = style[CSSAttribute.Color];
			if (color != "")
			{
				Brush brush = new SolidColorBrush(NGColor.ConvertWebColorToRGB(color, Colors.Black));
				textElement.SetValue(TextElement.ForegroundProperty, brush);
			}

			// FindFontFamily returns null for an empty or unlisted name, so an unknown font-family
			// leaves the inherited font in place.
			FontFamily fontFamily = FindFontFamily(style[CSSAttribute.FontFamily]);
			if (fontFamily != null) {
				textElement.SetValue(TextElement.FontFamilyProperty, fontFamily);
			}
		}
	}

	/// <summary>
	/// Accepts only an integer followed by "px", after trimming: "14px" gives 14, while "14.5px",
	/// "14pt", "14" or an empty string all give 0.
	/// </summary>
	private double ParseFontSize(string fontSizeString) {
		int fontSizeValue = 0;
		fontSizeString = fontSizeString.Trim();
		if (fontSizeString.EndsWith("px")) {
			fontSizeString = fontSizeString.Substring(0, fontSizeString.Length - 2);
			if (int.TryParse(fontSizeString, out fontSizeValue) == true) {
				return fontSizeValue;
			}
		}

		return 0;
	}
	#endregion

	#region static helper to convert plain text to HTML and vice versa
	/// <summary>
	/// Returns the concatenated text content with entities decoded, or an empty string if the
	/// markup fails to parse.
	/// </summary>
	public static string HTMLToPlainText(string html)
	{
		try
		{
			StringBuilder sb = new StringBuilder();
			XmlReader reader = XmlReader.Create(new StringReader("<html>" + html + "</html>"));
			while (reader.Read())
			{
				// Only Text nodes are collected, so tags add no separators: "<p>a</p><p>b</p>"
				// gives "ab", and whitespace-only nodes between tags are skipped.
				if (reader.NodeType == XmlNodeType.Text)
				{
					sb.Append(reader.Value);
				}
			}
			return sb.ToString();
		}
		catch (Exception)
		{
			return "";
		}
	}

	public static string PlainTextToHTML(string plaintext)
	{
		// XmlDocument escapes the text, so "a & b" becomes "<p>a &amp; b</p>". Newlines stay
		// inside the single p.
		var doc = new XmlDocument();
		// The fragment is a single p with no wrapper, which is the shape HtmlToXaml reads back as
		// one paragraph.
		var p = doc.CreateElement("p");
		var text = doc.CreateTextNode(plaintext);
		p.AppendChild(text);
		doc.AppendChild(p);
		return doc.OuterXml;
	}
	#endregion
}
