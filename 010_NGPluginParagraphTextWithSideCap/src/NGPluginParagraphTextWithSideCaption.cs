/*
 * Data model of the side-caption paragraph. Each persisted setting is stored through a
 * string-typed "Verbose" wrapper that shares its backing field with a typed property; unreadable
 * stored values fall back to the same defaults the constructor sets. The editor and dialog use the
 * typed properties. The paragraph also creates a preview bound to its PreviewData string and
 * exchanges its HTML text with drag and drop under the "NGHTMLText" format.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphTextWithSideCaptionNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphTextWithSideCaption : NGPluginParagraph
	{
		public const string DomainParagraphTextWithSideCaption = "paragraphtextwithsidecaption";

		/// <summary>
		/// These defaults match the fallbacks used by the Verbose setters: Medium width, Left
		/// alignment and position, transparent caption colour, and grey 195,195,195 separator of
		/// width 0.
		/// </summary>
		public NGPluginParagraphTextWithSideCaption(): base()
		{
			PluginName = "NGPluginParagraphTextWithSideCaption";
			Text = "";
			CaptionWidth = CaptionWidths.Medium;
			CaptionAlignment = Positions.Left;
			CaptionPosition = Positions.Left;
			CaptionColor = System.Windows.Media.Colors.Transparent;
			SeparatorColor = Color.FromRgb(195, 195, 195);
			SeparatorWidth = 0;
		}
		
		//Text
		[NGObjectMappedPropertyAttribute("text", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTextWithSideCaption, Localized = true)]
		public string Text { get; set; }

		//CaptionWidth
		public enum CaptionWidths
		{
			/// <summary>
			/// Persisted by name through CaptionWidthVerbose; the dialog offers one radio button
			/// per member.
			/// </summary>
			Small, Medium, Large
		}
		
		/// <summary>
		/// Shared by CaptionWidth and CaptionWidthVerbose, so setting either one changes the other.
		/// </summary>
		CaptionWidths _captionWidth;
		public CaptionWidths CaptionWidth
		{
			get { return _captionWidth; }
			set { _captionWidth = value; }
		}

		[NGObjectMappedPropertyAttribute("captionwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextWithSideCaption)]
		public string CaptionWidthVerbose
		{
			get { return NG.EnumToString(_captionWidth); }
			// Any text that does not map to a member of CaptionWidths yields Medium.
			set { _captionWidth = NG.StringToEnum<CaptionWidths>(value, CaptionWidths.Medium); }
		}
		
		//CaptionAlignment
		public enum Positions
		{
			/// <summary>
			/// This enum serves both CaptionAlignment and CaptionPosition.
			/// </summary>
			Left, Right
		}

		Positions _captionAlignment;
		public Positions CaptionAlignment
		{
			get { return _captionAlignment; }
			set { _captionAlignment = value; }
		}

		[NGObjectMappedPropertyAttribute("captionalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextWithSideCaption)]
		public string CaptionAlignmentVerbose
		{
			get { return NG.EnumToString(_captionAlignment); }
			// A value that cannot be read becomes Left, as it does for CaptionPosition below.
			set { _captionAlignment = NG.StringToEnum<Positions>(value, Positions.Left); }
		}

		//CaptionPosition
		Positions _captionPosition;
		public Positions CaptionPosition
		{
			get { return _captionPosition; }
			set { _captionPosition = value; }
		}

		[NGObjectMappedPropertyAttribute("captionposition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextWithSideCaption)]
		public string CaptionPositionVerbose
		{
			// The editor puts this name first in PreviewData; Preview treats only "Right" as the
			// right-hand layout.
			get { return NG.EnumToString(_captionPosition); }
			set { _captionPosition = NG.StringToEnum<Positions>(value, Positions.Left); }
		}

		//CaptionColor
		Color _captionColor;
		public Color CaptionColor
		{
			get { return _captionColor; }
			set { _captionColor = value; }
		}

		[NGObjectMappedPropertyAttribute("captioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextWithSideCaption)]
		public string CaptionColorVerbose
		{
			// Colours are stored as web colour strings, and an unreadable one falls back to
			// Transparent when read back.
			get { return NGColor.ConvertRGBToWebColor(_captionColor); }
			set { _captionColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
		}

		//SeparatorColor
		Color _separatorColor;
		public Color SeparatorColor
		{
			get { return _separatorColor; }
			set { _separatorColor = value; }
		}

		[NGObjectMappedPropertyAttribute("separatorcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextWithSideCaption)]
		public string SeparatorColorVerbose
		{
			get { return NGColor.ConvertRGBToWebColor(_separatorColor); }
			// Same grey fallback as the constructor, so a missing or malformed value looks like a
			// fresh paragraph.
			set { _separatorColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(195, 195, 195)); }
		}
		
		//SeparatorWidth
		[NGObjectMappedPropertyAttribute("separatorwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTextWithSideCaption)]
		public int SeparatorWidth { get; set; }

		//Interface implementations
		public override NGObjectMapped Clone()
		{
			// A fresh instance starts from the constructor defaults before CloneTo is called on
			// it.
			NGPluginParagraphTextWithSideCaption p = new NGPluginParagraphTextWithSideCaption();
			CloneTo(p);
			return p;
		}
		
		public override FrameworkElement CreatePreview()
		{
			Preview control = new Preview();
			// The binding uses this paragraph as its source, so the preview is drawn from the
			// "position,lines" string that the editor writes.
			control.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });

			return control;
		}
		
		public override IDataObject GetRelatedData()
		{
			DataObject data = new DataObject();
			// Uses the same format name that the factory's HandleDragOver checks and
			// ApplyDraggedData reads.
			data.SetData("NGHTMLText", Text);
			return data;
		}
		
		public override void ApplyDraggedData(IDataObject draggedObject)
		{
			// The as cast yields null for missing or non-string data, and in that case the current
			// text is kept.
			string droppedText = draggedObject.GetData("NGHTMLText") as string;
			if (droppedText != null)
				Text = droppedText;
		}
	}
}
