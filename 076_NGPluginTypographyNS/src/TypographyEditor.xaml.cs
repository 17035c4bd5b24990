/*
 * A WPF user control that edits the typography of thirteen fixed elements: default text, six
 * headlines, hyperlink, form field, field caption, submit button, table cell and cell header. The
 * constructor builds each TypographyElement with handleValueChanged as its change callback and
 * appends it to Items. LoadFromSettings and SaveToSettings copy values between those elements and
 * an NGPluginTypographySettings object, using text forms and web colours. The list box handler
 * gives each element a primary, secondary or no selection state, and fills the property grid with
 * only the properties that all selected elements share. handleValueChanged then copies each edit
 * to the secondary selections, so one edit changes them all, and Open and Save wrap the settings
 * mapping in file dialogs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTypographyNS
{
	/// <summary>
	/// Interaction logic for TypographyEditor.xaml
	/// </summary>
	public partial class TypographyEditor : UserControl
	{

		#region Initialization

		/// <summary>
		/// Constructor - Constructs a new TypographyEditor object
		/// </summary>
		public TypographyEditor()
		{
			// Created first so that each element constructed below can be appended to it.
			Items = new ObservableCollection<TypographyElement>();

			// Runs before the element constructions so that listBoxElements, used at the end of
			// the constructor, exists, and resources declared in the control's markup can be
			// reached by FindResource.
			InitializeComponent();

			// default
			Default = new TypographyElement(
				(string)FindResource("default"),
				(string)FindResource("defaultsample"),
				false, true, false, false, false, false, false, false, true, false, false, false,
				this, handleValueChanged);
			// Every element gets this control and handleValueChanged as its callback, so a change
			// in any element's property items goes through that one handler. The twelve flags
			// differ per element; Default sets only the second and ninth.
			Items.Add(Default);

			// headline1
			Headline1 = new TypographyElement(
				(string)FindResource("headline1"),
				(string)FindResource("headlinesample1"),
				false, true, false, false, false, false, false, false, false, false, true, false,
				this, handleValueChanged);
			// Headline1 and Headline2 share one flag pattern, with the second and eleventh flags
			// set, and each has its own sample text.
			Items.Add(Headline1);

			// headline2
			Headline2 = new TypographyElement(
				(string)FindResource("headline2"),
				(string)FindResource("headlinesample2"),
				false, true, false, false, false, false, false, false, false, false, true, false,
				this, handleValueChanged);
			Items.Add(Headline2);

			// headline3
			Headline3 = new TypographyElement(
				(string)FindResource("headline3"),
				(string)FindResource("headlinesample"),
				false, true, false, false, false, false, false, false, false, false, false, false,
				this, handleValueChanged);
			// Headline3 to Headline6 share the "headlinesample" resource and a flag pattern with
			// only the second flag set.
			Items.Add(Headline3);

			// headline4
			Headline4 = new TypographyElement(
				(string)FindResource("headline4"),
				(string)FindResource("headlinesample"),
				false, true, false, false, false, false, false, false, false, false, false, false,
				this, handleValueChanged);
			Items.Add(Headline4);

			// headline5
			Headline5 = new TypographyElement(
				(string)FindResource("headline5"),
				(string)FindResource("headlinesample"),
				false, true, false, false, false, false, false, false, false, false, false, false,
				this, handleValueChanged);
			Items.Add(Headline5);

			// headline6
			Headline6 = new TypographyElement(
				(string)FindResource("headline6"),
				(string)FindResource("headlinesample"),
				false, true, false, false, false, false, false, false, false, false, false, false,
				this, handleValueChanged);
			Items.Add(Headline6);

			// hyperlink
			Link = new TypographyElement(
				(string)FindResource("hyperlink"),
				(string)FindResource("hyperlinksample"),
				true, false, true, true, false, false, false, false, false, false, false, true,
				this, handleValueChanged);
			// Link is the only element whose first flag is set.
			Items.Add(Link);

			// field
			Field = new TypographyElement(
				(string)FindResource("field"),
				(string)FindResource("fieldsample"),
				false, false, false, false, true, false, true, true, false, false, false, false,
				this, handleValueChanged);
			// Field and Submit both set the fifth and seventh flags; Field also sets the eighth.
			Items.Add(Field);

			// field caption
			FieldCaption = new TypographyElement(
				(string)FindResource("fieldcaption"),
				(string)FindResource("fieldcaptionsample"),
				false, false, false, false, false, true, false, false, false, false, false, false,
				this, handleValueChanged);
			Items.Add(FieldCaption);

			// submit
			Submit = new TypographyElement(
				(string)FindResource("submit"),
				(string)FindResource("submitsample"),
				false, false, false, true, true, false, true, false, false, true, false, false,
				this, handleValueChanged);
			Items.Add(Submit);

			// cell
			Cell = new TypographyElement(
				(string)FindResource("cell"),
				(string)FindResource("cellsample"),
				false, false, false, false, true, false, false, false, false, false, false, false,
				this, handleValueChanged);
			// Cell is the only element given this call. It is also the only element whose
			// AltBackground is read by LoadFromSettings and written by SaveToSettings.
			Cell.AddAltBackground();
			Items.Add(Cell);

			// cell header
			CellHeader = new TypographyElement(
				(string)FindResource("cellheader"),
				(string)FindResource("cellheadersample"),
				false, false, false, false, true, false, false, false, false, false, false, false,
				this, handleValueChanged);
			// CellHeader uses the same flags as Cell but gets no alternate background.
			Items.Add(CellHeader);

			// Show properties of first element
			listBoxElements.SelectedIndex = 0;
		}
		#endregion Initialization

		#region Public properties

		/// <summary>
		/// Element "Default"
		/// </summary>
		public TypographyElement Default { get; private set; }

		/// <summary>
		/// Element "Headline1"
		/// </summary>
		public TypographyElement Headline1 { get; private set; }

		/// <summary>
		/// Element "Headline2"
		/// </summary>
		public TypographyElement Headline2 { get; private set; }

		/// <summary>
		/// Element "Headline3"
		/// </summary>
		public TypographyElement Headline3 { get; private set; }

		/// <summary>
		/// Element "Headline4"
		/// </summary>
		public TypographyElement Headline4 { get; private set; }

		/// <summary>
		/// Element "Headline5"
		/// </summary>
		public TypographyElement Headline5 { get; private set; }

		/// <summary>
		/// Element "Headline6"
		/// </summary>
		public TypographyElement Headline6 { get; private set; }

		/// <summary>
		/// Element "Link"
		/// </summary>
		public TypographyElement Link { get; private set; }

		/// <summary>
		/// Element "Field"
		/// </summary>
		public TypographyElement Field { get; private set; }

		/// <summary>
		/// Element "FieldCaption"
		/// </summary>
		public TypographyElement FieldCaption { get; private set; }

		/// <summary>
		/// Element "Submit"
		/// </summary>
		public TypographyElement Submit { get; private set; }

		/// <summary>
		/// Element "Cell"
		/// </summary>
		public TypographyElement Cell { get; private set; }
		
		/// <summary>
		/// Element "Cellheader"
		/// </summary>
		public TypographyElement CellHeader { get; private set; }

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Load typography properties from settings
		/// </summary>
		/// <param name="settings">Typography settings object</param>
		public void LoadFromSettings(NGPluginTypographySettings settings)
		{
			// Structured values such as fonts and margins are built from their stored text by
			// constructors. Colours go through NGColor.ConvertWebColorToRGB with a second colour
			// that differs per property: Transparent for selection colours, dark grey and white
			// for link previews, and Black elsewhere.
			Default.Font.Value = new NGFont(settings.DefaultFont);
			Default.Margin.Value = new NGParagraphMargin(settings.DefaultMargin);
			Default.LineHeight.Value = settings.DefaultLineHeight;
			Default.SelectionForeground.Value = NGColor.ConvertWebColorToRGB(settings.SelectionForeground, System.Windows.Media.Colors.Transparent);
			Default.SelectionBackground.Value = NGColor.ConvertWebColorToRGB(settings.SelectionBackground, System.Windows.Media.Colors.Transparent);

			Headline1.Font.Value = new NGFont(settings.Headline1Font);
			Headline1.Margin.Value = new NGParagraphMargin(settings.Headline1Margin);
			// Only Headline1 and Headline2 carry an alignment; Headline3 to Headline6 load only
			// font, margin and line height.
			Headline1.Alignment.Value = settings.Headline1Alignment;
			Headline1.LineHeight.Value = settings.Headline1LineHeight;

			Headline2.Font.Value = new NGFont(settings.Headline2Font);
			Headline2.Margin.Value = new NGParagraphMargin(settings.Headline2Margin);
			Headline2.Alignment.Value = settings.Headline2Alignment;
			Headline2.LineHeight.Value = settings.Headline2LineHeight;

			Headline3.Font.Value = new NGFont(settings.Headline3Font);
			Headline3.Margin.Value = new NGParagraphMargin(settings.Headline3Margin);
			Headline3.LineHeight.Value = settings.Headline3LineHeight;

			Headline4.Font.Value = new NGFont(settings.Headline4Font);
			Headline4.Margin.Value = new NGParagraphMargin(settings.Headline4Margin);
			Headline4.LineHeight.Value = settings.Headline4LineHeight;

			Headline5.Font.Value = new NGFont(settings.Headline5Font);
			Headline5.Margin.Value = new NGParagraphMargin(settings.Headline5Margin);
			Headline5.LineHeight.Value = settings.Headline5LineHeight;

			Headline6.Font.Value = new NGFont(settings.Headline6Font);
			Headline6.Margin.Value = new NGParagraphMargin(settings.Headline6Margin);
			Headline6.LineHeight.Value = settings.Headline6LineHeight;

			// The settings hold no font for Link. handleValueChanged keeps Link's Font equal to
			// Default's after every change.
			Link.FontStyle.Value = new NGFontStyle(settings.LinkFontStyle);
			Link.Underline.Value = settings.LinkUnderline;
			Link.HoverFontStyle.Value = new NGFontStyle(settings.LinkHoverFontStyle);
			Link.HoverUnderline.Value = settings.LinkHoverUnderline;
			Link.PreviewForeground.Value = NGColor.ConvertWebColorToRGB(settings.LinkPreviewForeground, Color.FromRgb(70, 70, 70));
			Link.PreviewBackground.Value = NGColor.ConvertWebColorToRGB(settings.LinkPreviewBackground, Color.FromRgb(255, 255, 255));
			Link.PreviewRoundedCorners.Value = new NGRoundedCorners(settings.LinkPreviewRoundedCorners);
			Link.PreviewShadow.Value = new NGShadow(settings.LinkPreviewShadow);

			Field.Font.Value = new NGFont(settings.FieldFont);
			Field.BorderColor.Value = NGColor.ConvertWebColorToRGB(settings.FieldBorderColor, System.Windows.Media.Colors.Black);
			Field.BorderWidth.Value = new NGMargin(settings.FieldBorderWidth);
			Field.Background.Value = new NGBackground(settings.FieldBackground);
			Field.Padding.Value = new NGMargin(settings.FieldPadding);
			Field.RoundedCorners.Value = new NGRoundedCorners(settings.FieldRoundedCorners);
			Field.Shadow.Value = new NGShadow(settings.FieldShadow);
			// The value "*" makes the focus border follow the normal border. For example,
			// FieldBorderColor set to a red web colour and FieldFocusBorderColor set to "*" give
			// both properties the same red. Focus background and focus shadow below follow the
			// same rule.
			Field.FocusBorderColor.Value =
				(settings.FieldFocusBorderColor == "*") ?
					NGColor.ConvertWebColorToRGB(settings.FieldBorderColor, System.Windows.Media.Colors.Black) :
					NGColor.ConvertWebColorToRGB(settings.FieldFocusBorderColor, System.Windows.Media.Colors.Black);
			Field.FocusBackground.Value =
				(settings.FieldFocusBackground == "*") ?
					new NGBackground(settings.FieldBackground) :
					new NGBackground(settings.FieldFocusBackground);
			Field.FocusShadow.Value =
				(settings.FieldFocusShadow == "*") ?
					new NGShadow(settings.FieldShadow) :
					new NGShadow(settings.FieldFocusShadow);

			// Field caption keeps only a font and an error colour.
			FieldCaption.Font.Value = new NGFont(settings.FieldCaptionFont);
			FieldCaption.ErrorColor.Value = NGColor.ConvertWebColorToRGB(settings.FieldCaptionErrorColor, System.Windows.Media.Colors.Black);

			// Submit loads the same box properties as Field, plus hover font style, hover border
			// colour and hover background.
			Submit.Font.Value = new NGFont(settings.SubmitFont);
			Submit.BorderColor.Value = NGColor.ConvertWebColorToRGB(settings.SubmitBorderColor, System.Windows.Media.Colors.Black);
			Submit.BorderWidth.Value = new NGMargin(settings.SubmitBorderWidth);
			Submit.Background.Value = new NGBackground(settings.SubmitBackground);
			Submit.Padding.Value = new NGMargin(settings.SubmitPadding);
			Submit.RoundedCorners.Value = new NGRoundedCorners(settings.SubmitRoundedCorners);
			Submit.Shadow.Value = new NGShadow(settings.SubmitShadow);
			Submit.HoverFontStyle.Value = new NGFontStyle(settings.SubmitHoverFontStyle);
			Submit.HoverBorderColor.Value = NGColor.ConvertWebColorToRGB(settings.SubmitHoverBorderColor, System.Windows.Media.Colors.Black);
			Submit.HoverBackground.Value = new NGBackground(settings.SubmitHoverBackground);

			// Cell loads both a normal and an alternate background; CellHeader below has only one.
			Cell.Font.Value = new NGFont(settings.CellFont);
			Cell.BorderColor.Value = NGColor.ConvertWebColorToRGB(settings.CellBorderColor, System.Windows.Media.Colors.Black);
			Cell.BorderWidth.Value = new NGMargin(settings.CellBorderWidth);
			Cell.Background.Value = new NGBackground(settings.CellBackground);
			Cell.AltBackground.Value = new NGBackground(settings.CellAltBackground);
			Cell.Padding.Value = new NGMargin(settings.CellPadding);

			CellHeader.Font.Value = new NGFont(settings.CellHeaderFont);
			CellHeader.BorderColor.Value = NGColor.ConvertWebColorToRGB(settings.CellHeaderBorderColor, System.Windows.Media.Colors.Black);
			CellHeader.BorderWidth.Value = new NGMargin(settings.CellHeaderBorderWidth);
			CellHeader.Background.Value = new NGBackground(settings.CellHeaderBackground);
			CellHeader.Padding.Value = new NGMargin(settings.CellHeaderPadding);
		}

		/// <summary>
		/// Apply font family to all elements
		/// </summary>
		/// <param name="fontFamily">Name of font family</param>
		internal void ApplyFontFamily(string fontFamily)
		{
			// Visits every property item of every element. Only items that implement
			// IApplyFontFamily receive the family; all others are skipped without error.
			foreach (TypographyElement element in Items)
				foreach (PropertyItem item in element.PropertyItems)
				{
					// A plain "as" cast, so property types without font support give null here and
					// are passed over.
					IApplyFontFamily x = item as IApplyFontFamily;
					if (x != null)
						x.ApplyFontFamily(fontFamily);
				}
		}
		 
		/// <summary>
		/// Save typography properties to settings
		/// </summary>
		/// <param name="settings">Typography settings object</param>
		public void SaveToSettings(NGPluginTypographySettings settings)
		{
			// Mirrors LoadFromSettings field for field. A round trip keeps a value only if each
			// ToString returns text that the matching constructor in LoadFromSettings accepts
			// again.
			settings.DefaultFont = Default.Font.Value.ToString();
			settings.DefaultMargin = Default.Margin.Value.ToString();
			settings.DefaultLineHeight = Default.LineHeight.Value;
			// Selection and link preview colours use the one-argument ConvertRGBToWebColor; border
			// and error colours below pass "" as a second argument.
			settings.SelectionForeground = NGColor.ConvertRGBToWebColor(Default.SelectionForeground.Value);
			settings.SelectionBackground = NGColor.ConvertRGBToWebColor(Default.SelectionBackground.Value);

			settings.Headline1Font = Headline1.Font.Value.ToString();
			settings.Headline1Margin = Headline1.Margin.Value.ToString();
			settings.Headline1Alignment = Headline1.Alignment.Value;
			settings.Headline1LineHeight = Headline1.LineHeight.Value;

			settings.Headline2Font = Headline2.Font.Value.ToString();
			settings.Headline2Margin = Headline2.Margin.Value.ToString();
			settings.Headline2Alignment = Headline2.Alignment.Value;
			settings.Headline2LineHeight = Headline2.LineHeight.Value;

			settings.Headline3Font = Headline3.Font.Value.ToString();
			settings.Headline3Margin = Headline3.Margin.Value.ToString();
			settings.Headline3LineHeight = Headline3.LineHeight.Value;

			settings.Headline4Font = Headline4.Font.Value.ToString();
			settings.Headline4Margin = Headline4.Margin.Value.ToString();
			settings.Headline4LineHeight = Headline4.LineHeight.Value;

			settings.Headline5Font = Headline5.Font.Value.ToString();
			settings.Headline5Margin = Headline5.Margin.Value.ToString();
			settings.Headline5LineHeight = Headline5.LineHeight.Value;

			settings.Headline6Font = Headline6.Font.Value.ToString();
			settings.Headline6Margin = Headline6.Margin.Value.ToString();
			settings.Headline6LineHeight = Headline6.LineHeight.Value;

			settings.LinkFontStyle = Link.FontStyle.Value.ToString();
			settings.LinkUnderline = Link.Underline.Value;
			settings.LinkHoverFontStyle = Link.HoverFontStyle.Value.ToString();
			settings.LinkHoverUnderline = Link.HoverUnderline.Value;
			settings.LinkPreviewForeground = NGColor.ConvertRGBToWebColor(Link.PreviewForeground.Value);
			settings.LinkPreviewBackground = NGColor.ConvertRGBToWebColor(Link.PreviewBackground.Value);
			settings.LinkPreviewRoundedCorners = Link.PreviewRoundedCorners.Value.ToString();
			settings.LinkPreviewShadow = Link.PreviewShadow.Value.ToString();

			settings.FieldFont = Field.Font.Value.ToString();
			// Field focus values are written as they currently stand, next to the normal border,
			// background and shadow.
			settings.FieldBorderColor = NGColor.ConvertRGBToWebColor(Field.BorderColor.Value, "");
			settings.FieldBorderWidth = Field.BorderWidth.Value.ToString();
			settings.FieldBackground = Field.Background.Value.ToString();
			settings.FieldPadding = Field.Padding.Value.ToString();
			settings.FieldRoundedCorners = Field.RoundedCorners.Value.ToString();
			settings.FieldShadow = Field.Shadow.Value.ToString();
			settings.FieldFocusBorderColor = NGColor.ConvertRGBToWebColor(Field.FocusBorderColor.Value, "");
			settings.FieldFocusBackground = Field.FocusBackground.Value.ToString();
			settings.FieldFocusShadow = Field.FocusShadow.Value.ToString();

			settings.FieldCaptionFont = FieldCaption.Font.Value.ToString();
			settings.FieldCaptionErrorColor = NGColor.ConvertRGBToWebColor(FieldCaption.ErrorColor.Value, "");

			settings.SubmitFont = Submit.Font.Value.ToString();
			settings.SubmitBorderColor = NGColor.ConvertRGBToWebColor(Submit.BorderColor.Value, "");
			settings.SubmitBorderWidth = Submit.BorderWidth.Value.ToString();
			settings.SubmitBackground = Submit.Background.Value.ToString();
			settings.SubmitPadding = Submit.Padding.Value.ToString();
			settings.SubmitRoundedCorners = Submit.RoundedCorners.Value.ToString();
			settings.SubmitShadow = Submit.Shadow.Value.ToString();
			settings.SubmitHoverFontStyle = Submit.HoverFontStyle.Value.ToString();
			settings.SubmitHoverBorderColor = NGColor.ConvertRGBToWebColor(Submit.HoverBorderColor.Value, "");
			settings.SubmitHoverBackground = Submit.HoverBackground.Value.ToString();

			settings.CellFont = Cell.Font.Value.ToString();
			settings.CellBorderColor = NGColor.ConvertRGBToWebColor(Cell.BorderColor.Value, "");
			settings.CellBorderWidth = Cell.BorderWidth.Value.ToString();
			settings.CellBackground = Cell.Background.Value.ToString();
			// Cell's alternate background is saved only for Cell, matching LoadFromSettings.
			settings.CellAltBackground = Cell.AltBackground.Value.ToString();
			settings.CellPadding = Cell.Padding.Value.ToString();

			settings.CellHeaderFont = CellHeader.Font.Value.ToString();
			settings.CellHeaderBorderColor = NGColor.ConvertRGBToWebColor(CellHeader.BorderColor.Value, "");
			settings.CellHeaderBorderWidth = CellHeader.BorderWidth.Value.ToString();
			settings.CellHeaderBackground = CellHeader.Background.Value.ToString();
			settings.CellHeaderPadding = CellHeader.Padding.Value.ToString();
		}
		#endregion Public methods

		#region Public properties - backfields

		/// <summary>
		/// Backfield for property Session
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession),
				typeof(TypographyEditor), new UIPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the session object
		/// </summary>
		[Category("Common Properties")]
		public NGSession Session
		{
			// Stored as a dependency property whose default is null. Save and Open both call
			// Session.SettingsTypographyController, so Session must be set before either runs.
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// List of all elements
		/// </summary>
		public ObservableCollection<TypographyElement> Items { get; private set; }
		#endregion Public properties - backfields

		#region Private methods

		/// <summary>
		/// Value of a PropertyItem was changed - handle changes of properties in also in other elements
		/// </summary>
		/// <param name="changedItem">Changed property item</param>
		private void handleValueChanged(PropertyItem changedItem)
		{
			// Change selected items
			foreach (TypographyElement element in Items)
			{
				// Only elements in the Selected state, the secondary selections, receive the
				// change. Each item with the same Id is overwritten through CloneFrom. For
				// example, with Headline1 primary and Headline3 and Headline4 also selected, a
				// font edit in the grid is cloned into Headline3 and Headline4. Elements in the
				// None state are never touched.
				if (element.IsSelected == Selectable.Types.Selected)
					foreach (PropertyItem targetItem in element.PropertyItems)
						if (targetItem.Id == changedItem.Id)
							targetItem.CloneFrom(changedItem);
			}

			// Font of hyperlinks must be Default font
			Link.Font.Value = Default.Font.Value;
		}

		/// <summary>
		/// Another item of the ListBox was selected
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private void listBoxElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Change selection of list items
			foreach (object x in listBoxElements.Items)
			{
				// Turns the list box selection into the three-state IsSelected that
				// handleValueChanged depends on. The list's SelectedItem becomes SelectedPrimary,
				// other selected items become Selected, and all the rest become None.
				TypographyElement element = x as TypographyElement;
				if (element != null)
				{
					if (listBoxElements.SelectedItems.Contains(element))
					{
						// SelectedItem is the single primary element. Its property items are the
						// ones placed in the grid below, so grid edits start from it.
						if (listBoxElements.SelectedItem == element)
							element.IsSelected = Selectable.Types.SelectedPrimary;
						else
							element.IsSelected = Selectable.Types.Selected;
					}
					else
					{
						// Clearing deselected elements stops later edits from being copied into
						// them.
						element.IsSelected = Selectable.Types.None;
					}
				}
			}

			// Primary selected element
			TypographyElement selectedElement = listBoxElements.SelectedItem as TypographyElement;

			// With an empty selection SelectedItem is null, and the grid keeps its previous
			// contents and caption.
			if (selectedElement != null)
			{
				switch (listBoxElements.SelectedItems.Count)
				{
					case 0:
						// None
						propertyGrid.Caption = "";
						break;
					// A single selection shows the element's own caption.
					case 1:
						// One item
						propertyGrid.Caption = selectedElement.Caption;
						break;
					// Two selected elements use the "multiSelectTwo" format with the primary
					// caption.
					case 2:
						// Two items
						propertyGrid.Caption = string.Format((string)FindResource("multiSelectTwo"), selectedElement.Caption);
						break;
					// Three or more use "multiSelectMore" with the primary caption and the count
					// of other selections. For example, five selected items pass 4.
					default:
						// More than two items, multi edit mode
						propertyGrid.Caption = string.Format((string)FindResource("multiSelectMore"), selectedElement.Caption, listBoxElements.SelectedItems.Count - 1);
						break;
				}

				// Load property controls
				Cursor = Cursors.AppStarting;
				// The grid is rebuilt from scratch on every selection change, from the primary
				// element's items.
				propertyGrid.Clear();
				// A primary property is shown only if every selected element has an item with the
				// same Id. For example, with Cell and CellHeader selected, Cell's alternate
				// background item appears only if CellHeader has an item with that Id.
				foreach (PropertyItem item in selectedElement.PropertyItems)
				{
					// Show shared properties only
					bool shareable = true;
					// The primary element is part of SelectedItems and always matches itself, so a
					// single selection shows all of its items.
					foreach (object x in listBoxElements.SelectedItems)
					{
						TypographyElement i = x as TypographyElement;

						bool exists = false;
						// Properties are matched by Id only, the same key handleValueChanged uses
						// to copy values.
						foreach (PropertyItem s in i.PropertyItems)
							if (s.Id == item.Id)
							{
								// Property exists in both items
								exists = true;
								// One match is enough, so the search of this element stops here.
								break;
							}
						if (!exists)
						{
							// Property does not exist in second item
							shareable = false;
							// One selected element without the property rules it out, so the
							// remaining elements are not checked.
							break;
						}
					}
					if (shareable)
						propertyGrid.AddPropertyItem(item);
				}
				// A null Cursor lets the control use its inherited cursor again after the busy
				// cursor.
				Cursor = null;
			}
		}
		#endregion Private methods

		#region Design methods

		/// <summary>
		/// Save typography
		/// </summary>
		public void Save()
		{
			// Configure save file dialog box
			SaveFileDialog dialog = new SaveFileDialog();
			// Extension, filter, title and default file name all come from resources, and the same
			// extension and filter are used by Open.
			dialog.DefaultExt = (string)FindResource("extensionTypography");
			dialog.Filter = (string)FindResource("filterTypography");
			// Open and Save read and write the same "ngtypography" user path, so both dialogs
			// start in the last folder used.
			dialog.InitialDirectory = NGUserPaths.Instance["ngtypography"];
			dialog.Title = (string)FindResource("saveTypography");
			dialog.FileName = (string)FindResource("filenameTypography");
			// The dialog rejects invalid file names before returning.
			dialog.ValidateNames = true;

			// Show save file dialog box
			bool? result = dialog.ShowDialog(NGUI.GetParentWindow(this));

			// Process save file dialog box results
			if (result == true)
			{
				// Save the current directory
				NGUserPaths.Instance["ngtypography"] = System.IO.Path.GetDirectoryName(dialog.FileName);

				// Save typography to file
				NGPluginTypographySettings settings = new NGPluginTypographySettings();
				// The folder is already remembered at this point, even if writing fails below.
				try
				{
					// A fresh settings object is filled from the editor and then written with the
					// version string "1.0", the same one Open passes when reading.
					SaveToSettings(settings);
					Session.SettingsTypographyController.SaveToFile(dialog.FileName, settings, "1.0");
				}
				catch
				{
					// Any exception from filling or writing the settings ends here. The user sees
					// one generic warning, and nothing is rethrown.
					MessageBox.Show(
						(string)FindResource("errorSaveTypography"),
						(string)FindResource("saveTypography"),
						MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		}

		/// <summary>
		/// Open typography
		/// </summary>
		public void Open()
		{
			// Configure open file dialog box
			OpenFileDialog dialog = new OpenFileDialog();
			// The filter and default extension match Save's, and CheckFileExists makes the dialog
			// accept only existing files.
			dialog.DefaultExt = (string)FindResource("extensionTypography");
			dialog.Filter = (string)FindResource("filterTypography");
			dialog.InitialDirectory = NGUserPaths.Instance["ngtypography"];
			dialog.Title = (string)FindResource("openTypography");
			dialog.CheckFileExists = true;

			// Show open file dialog box
			bool? result = dialog.ShowDialog(NGUI.GetParentWindow(this));

			// Process open file dialog box results
			if (result == true)
			{
				// Save the current directory
				NGUserPaths.Instance["ngtypography"] = System.IO.Path.GetDirectoryName(dialog.FileName);

				// Load typography from file
				NGPluginTypographySettings settings = new NGPluginTypographySettings();
				// The editor changes only after LoadFromFile has filled the settings, so a failed
				// read leaves every element as it was.
				try
				{
					// Reads the chosen file into the fresh settings object with the same "1.0"
					// version argument that Save writes.
					Session.SettingsTypographyController.LoadFromFile(dialog.FileName, settings, "1.0");
					// If LoadFromSettings itself throws partway, elements assigned before the
					// failure keep their new values.
					LoadFromSettings(settings);
				}
				catch (NGIllegalFileFormatException)
				{
					// A file in the wrong format gets its own warning, naming only the file, not
					// its full path.
					MessageBox.Show(
						string.Format((string)FindResource("errorOpenTypographyIllegalFormat"),
							System.IO.Path.GetFileName(dialog.FileName)),
						(string)FindResource("openTypography"),
						MessageBoxButton.OK, MessageBoxImage.Warning);
				}
				catch (Exception)
				{
					// Any other failure of reading or applying the file shows the general open
					// warning with the file name.
					MessageBox.Show(
						string.Format((string)FindResource("errorOpenTypography"),
							System.IO.Path.GetFileName(dialog.FileName)),
						(string)FindResource("openTypography"),
						MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		}

		#endregion Design methods

	}
}
