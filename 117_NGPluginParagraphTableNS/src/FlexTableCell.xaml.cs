/*
 * Holds one table cell's content as one of several typed values and shows it by replacing the
 * single child of borderMain with a lazily built view for the current CellType. Values move in two
 * string forms: Value, a four-character type prefix followed by the payload, and PlainText, which
 * infers a type from free text. Changing CellType converts the previous value where it can, then
 * calls UpdateCell to swap the view. Typed value setters push their data straight into their view,
 * and the views that read OwnerTable.Session or IsHeader need OwnerTable set before a value of
 * that kind is assigned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphTableNS
{
	/// <summary>
	/// Interaction logic for FlexTableCell.xaml
	/// </summary>
	public partial class FlexTableCell : UserControl
	{
		/// <summary>
		/// Every prefix is exactly four characters; SetValue splits on that fixed length, so a new
		/// prefix must also be four characters and distinct from the others.
		/// </summary>
		private const string PrefixText = "txt:";
		private const string PrefixList = "lst:";
		private const string PrefixInt = "int:";
		private const string PrefixDouble = "dbl:";
		private const string PrefixDate = "dat:";
		private const string PrefixBoolean = "boo:";
		private const string PrefixPicture = "pic:";
		private const string PrefixIcon = "icn:";
		private const string PrefixButton = "btn:";
		private const string PrefixProduct = "prd:";

		private CellTypes cellType;
		private string valueText = "";
		private string valueList = "";
		private string valueProductUID = "";
		private int valueInt;
		private double valueDouble;
		private DateTime valueDate = DateTime.Now;
		private bool valueBoolean;
		/// <summary>
		/// Default picture with an empty UID, which UpdatePicture treats as no picture.
		/// </summary>
		private NGPictureCell valuePictureUID = new NGPictureCell
		{
			ClickBehaviour = ZalvaRo.NGPicture.PictureClickBehaviours.Link,
			Link = "",
			LinkTitle = "",
			PictureUID = ""
		};
		/// <summary>
		/// Default icon with an empty UID and size 24; UpdateIcon keeps the viewer hidden while the
		/// UID is empty.
		/// </summary>
		private NGIconCell valueIconUID = new NGIconCell
		{
			IconUID = "",
			Size = 24,
			Link = "",
			LinkTitle = ""
		};
		private NGButtonCell valueButton = new NGButtonCell("", "");

		public CellTypes CellType
		{
			get
			{
				return cellType;
			}
			// The switch runs before cellType is assigned, so the ConvertTo methods still see the
			// old type and convert from it. Boolean and Date always reset, to false and the
			// current time. Picture, Icon, Button, List, Product and Empty keep whatever their
			// fields already hold. UpdateCell runs even when the type is unchanged.
			set
			{
				if(cellType != value)
				{
					switch(value)
					{
						case CellTypes.Boolean: ValueBoolean = false; break;
						case CellTypes.Int: ValueInt = ConvertToInt(); break;
						case CellTypes.Double: ValueDouble = ConvertToDouble(); break;
						case CellTypes.Text: ValueText = ConvertToText(); break;
						case CellTypes.Date: ValueDate = DateTime.Now; break;
					}
				}
				cellType = value;
				UpdateCell();
			}
		}
		/// <summary>
		/// Turns the old Int, Double or Date value into HTML-encoded text using the same formats as
		/// the views; for example, an Int of 1234567 becomes 1,234,567, with the separator taken
		/// from the current culture. Any other old type gives an empty string.
		/// </summary>
		private string ConvertToText()
		{
			switch(CellType)
			{
				case CellTypes.Int: return ZalvaRo.UI.HTMLSerializer.PlainTextToHTML(ValueInt.ToString("#,0"));
				case CellTypes.Double: return ZalvaRo.UI.HTMLSerializer.PlainTextToHTML(ValueDouble.ToString("#,0.00"));
				case CellTypes.Date: return ZalvaRo.UI.HTMLSerializer.PlainTextToHTML(ValueDate.ToString("d"));
			}
			return "";
		}
		/// <summary>
		/// Text cells are stripped of markup and Boolean shows + or -. Empty and the visual types
		/// give an empty string.
		/// </summary>
		public string PlainText
		{
			get
			{
				switch(CellType)
				{
					case CellTypes.Int: return ValueInt.ToString("#,0");
					case CellTypes.Double: return ValueDouble.ToString("#,0.00");
					case CellTypes.Date: return ValueDate.ToString("d");
					case CellTypes.Text: return ZalvaRo.UI.HTMLSerializer.HTMLToPlainText(ValueText);
					case CellTypes.Boolean: return !ValueBoolean ? "-" : "+";
				}
				return "";
			}
			// Infers the type in a fixed order: Date, then Int, then Double, then Text. The date
			// branch is skipped when the string contains a comma or parses as a double in the
			// current culture. So 42 is not taken as a date and falls to Int, and 3.5 becomes a
			// Double under a dot-decimal culture. Anything else, such as abc, becomes HTML-encoded
			// text.
			set
			{
				int intResult = 0;
				double doubleResult = 0;
				DateTime dateResult;
				if(DateTime.TryParse(value, out dateResult) && !value.Contains(",")
					&& !double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out doubleResult))
				{
					// CellType is set before the value, so the conversion in its setter is
					// immediately overwritten by the parsed result.
					CellType = CellTypes.Date;
					ValueDate = dateResult;
				}
				else if(int.TryParse(value, out intResult))
				{
					CellType = CellTypes.Int;
					ValueInt = intResult;
				}
				else if(double.TryParse(value, out doubleResult))
				{
					CellType = CellTypes.Double;
					ValueDouble = doubleResult;
				}
				else
				{
					CellType = CellTypes.Text;
					ValueText = ZalvaRo.UI.HTMLSerializer.PlainTextToHTML(value);
				}
			}
		}
		/// <summary>
		/// Old Text is stripped of HTML and parsed, and old Int is widened exactly. Anything else,
		/// including unparsable text, gives 0.
		/// </summary>
		private double ConvertToDouble()
		{
			switch(CellType)
			{
				case CellTypes.Text:
					double doubleResult;
					if(double.TryParse(ZalvaRo.UI.HTMLSerializer.HTMLToPlainText(ValueText), out doubleResult))
						return doubleResult;
					return 0;
				case CellTypes.Int:
					return ValueInt;
			}
			return 0;
		}
		/// <summary>
		/// Old Text is parsed as a whole number. Old Double is truncated toward zero only when
		/// strictly inside the Int32 range, so 3.9 gives 3 and 1e12 gives 0. Other types give 0.
		/// </summary>
		private int ConvertToInt()
		{
			switch(CellType)
			{
				case CellTypes.Text:
					int intResult;
					if(int.TryParse(ZalvaRo.UI.HTMLSerializer.HTMLToPlainText(valueText), out intResult))
						return intResult;
					return 0;
				case CellTypes.Double:
					if(ValueDouble > Int32.MinValue && ValueDouble < Int32.MaxValue)
						return (int)valueDouble;
					return 0;
			}
			return 0;
		}

		/// <summary>
		/// The lazy views and IsHeader dereference this without a null check, so it must be set
		/// before any of them is first used.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public FlexTable OwnerTable
		{
			get
			{
				return (FlexTable)GetValue(OwnerTableProperty);
			}
			set
			{
				SetValue(OwnerTableProperty, value);
			}
		}
		private TextBlock textBlockEmpty;
		/// <summary>
		/// This view and the others below are created on first access and reused afterwards. A
		/// value set while the cell shows another type therefore stays in its view for when the
		/// type is switched back.
		/// </summary>
		private TextBlock TextBlockEmpty
		{
			get
			{
				if(textBlockEmpty == null)
				{
					textBlockEmpty = new TextBlock();
					// FindResource throws if no cellEmpty resource is reachable from this control.
					textBlockEmpty.Text = (string)FindResource("cellEmpty");
					textBlockEmpty.TextAlignment = TextAlignment.Center;
					textBlockEmpty.HorizontalAlignment = HorizontalAlignment.Center;
					textBlockEmpty.VerticalAlignment = VerticalAlignment.Center;
					textBlockEmpty.FontStyle = FontStyles.Italic;
					textBlockEmpty.Foreground = Brushes.Gray;
					textBlockEmpty.Opacity = 0.4;
				}
				return textBlockEmpty;
			}
		}

		private ZalvaRo.UI.HTMLViewer htmlViewerText;
		private ZalvaRo.UI.HTMLViewer HTMLViewerText
		{
			get
			{
				if(htmlViewerText == null)
				{
					htmlViewerText = new ZalvaRo.UI.HTMLViewer();
					htmlViewerText.HTML = valueText;
					htmlViewerText.Margin = new Thickness(6);
					// Context menu, cursor and hit testing are removed so the viewer only
					// displays. TypographyContext is taken from IsHeader at creation and later
					// refreshed by UpdateTypography.
					htmlViewerText.ContextMenu = null;
					htmlViewerText.Cursor = null;
					htmlViewerText.IsHitTestVisible = false;
					htmlViewerText.TypographyContext = IsHeader ? ZalvaRo.UI.HTMLEditor.TypographyContexts.TableHeader : ZalvaRo.UI.HTMLEditor.TypographyContexts.TableCell;
					htmlViewerText.Session = OwnerTable.Session;
				}
				return htmlViewerText;
			}
		}

		private TextBlock textBlockInt;
		private TextBlock TextBlockInt
		{
			get
			{
				if(textBlockInt == null)
				{
					textBlockInt = new TextBlock();
					// Numbers are right-aligned in the cell, while dates below are centred.
					textBlockInt.TextAlignment = TextAlignment.Right;
					textBlockInt.HorizontalAlignment = HorizontalAlignment.Right;
					textBlockInt.VerticalAlignment = VerticalAlignment.Center;
					textBlockInt.Foreground = Brushes.Black;
					textBlockInt.Margin = new Thickness(6);
				}
				return textBlockInt;
			}
		}
		private TextBlock textBlockDouble;
		private TextBlock TextBlockDouble
		{
			get
			{
				if(textBlockDouble == null)
				{
					textBlockDouble = new TextBlock();
					textBlockDouble.TextAlignment = TextAlignment.Right;
					textBlockDouble.HorizontalAlignment = HorizontalAlignment.Right;
					textBlockDouble.VerticalAlignment = VerticalAlignment.Center;
					textBlockDouble.Foreground = Brushes.Black;
					textBlockDouble.Margin = new Thickness(6);
				}
				return textBlockDouble;
			}
		}
		private TextBlock textBlockDate;
		private TextBlock TextBlockDate
		{
			get
			{
				if(textBlockDate == null)
				{
					textBlockDate = new TextBlock();
					textBlockDate.TextAlignment = TextAlignment.Center;
					textBlockDate.HorizontalAlignment = HorizontalAlignment.Center;
					textBlockDate.VerticalAlignment = VerticalAlignment.Center;
					textBlockDate.Foreground = Brushes.Black;
					textBlockDate.Margin = new Thickness(6);
				}
				return textBlockDate;
			}
		}
		private Ellipse ellipseBoolean;
		private Ellipse EllipseBoolean
		{
			get
			{
				if(ellipseBoolean == null)
				{
					ellipseBoolean = new Ellipse();
					ellipseBoolean.HorizontalAlignment = HorizontalAlignment.Center;
					ellipseBoolean.VerticalAlignment = VerticalAlignment.Center;
					// Only the initial fill; ValueBoolean replaces fill and opacity on every
					// assignment.
					ellipseBoolean.Fill = Brushes.SteelBlue;
					ellipseBoolean.Width = 8;
					ellipseBoolean.Height = 8;
				}
				return ellipseBoolean;
			}
		}
		private ZalvaRo.UI.PictureViewer pictureViewer;
		private ZalvaRo.UI.PictureViewer PictureViewer
		{
			get
			{
				if(pictureViewer == null)
				{
					pictureViewer = new ZalvaRo.UI.PictureViewer();
					pictureViewer.Session = OwnerTable.Session;
					pictureViewer.Margin = new Thickness(6);
					pictureViewer.SimpleView = true;
				}
				return pictureViewer;
			}
		}
		private ZalvaRo.UI.WebImage iconViewer;
		private ZalvaRo.UI.WebImage IconViewer
		{
			get
			{
				if(iconViewer == null)
				{
					iconViewer = new ZalvaRo.UI.WebImage();
					iconViewer.Session = OwnerTable.Session;
					iconViewer.Margin = new Thickness(6);
					iconViewer.Width = 32;
					iconViewer.Height = 32;
					iconViewer.HorizontalAlignment = HorizontalAlignment.Center;
					iconViewer.VerticalAlignment = VerticalAlignment.Center;
					// Starts collapsed and is shown only once UpdateIcon finds the icon.
					iconViewer.Visibility = Visibility.Collapsed;
				}
				return iconViewer;
			}
		}
		private Border borderButton;
		private TextBlock textBlockButton;
		private Border BorderButton
		{
			get
			{
				if(borderButton == null)
				{
					// textBlockButton is created only here, together with its border.
					textBlockButton = new TextBlock
					{
						Foreground = Brushes.White,
						Margin = new Thickness(6),
						HorizontalAlignment = HorizontalAlignment.Center,
						VerticalAlignment = VerticalAlignment.Center,
						TextWrapping = TextWrapping.Wrap,
						TextAlignment = TextAlignment.Center
					};
					borderButton = new Border
					{
						Background = Brushes.SteelBlue,
						Child = textBlockButton,
						CornerRadius = new CornerRadius(4),
						HorizontalAlignment = HorizontalAlignment.Center,
						VerticalAlignment = VerticalAlignment.Stretch,
						MinWidth = 64,
						Margin = new Thickness(6)
					};
				}
				return borderButton;
			}
		}
		private StackPanelList stackPanelList;
		private StackPanelList StackPanelList
		{
			get
			{
				if(stackPanelList == null)
				{
					// Built with the list HTML already stored, so a list assigned before first
					// display still appears.
					stackPanelList = new StackPanelList
					{
						TypographyContext = IsHeader ? ZalvaRo.UI.HTMLEditor.TypographyContexts.TableHeader : ZalvaRo.UI.HTMLEditor.TypographyContexts.TableCell,
						Session = OwnerTable.Session,
						HTML = valueList
					};
				}
				return stackPanelList;
			}
		}
		private Border borderProduct;
		private Border BorderProduct
		{
			get
			{
				if(borderProduct == null)
				{
					// A fixed badge drawn from a vector path; it shows no product data.
					borderProduct = new Border
					{
						Background = Brushes.SteelBlue,
						Child = new System.Windows.Shapes.Path
						{
							Width = 15,
							Margin = new Thickness(6),
							Height = 15,
							Fill = Brushes.White,
							Data = Geometry.Parse("F1 M 11.4784,8.75462C 12.0443,8.75462 12.5424,8.44512 12.7988,7.97723L 15.5001,3.08056C 15.7793,2.58241 15.4168,1.96385 14.8436,1.96385L 3.67665,1.96385L 2.96739,0.454787L 0.500085,0.454787L 0.500085,1.96385L 2.00915,1.96385L 4.72553,7.69059L 3.70684,9.53202C 3.15602,10.5429 3.88039,11.7727 5.02727,11.7727L 14.0816,11.7727L 14.0816,10.2637L 5.02727,10.2637L 5.85732,8.75462L 11.4784,8.75462 Z M 4.3936,3.47291L 13.5614,3.47291L 11.4784,7.24556L 6.18154,7.24556L 4.3936,3.47291 Z M 5.02727,12.5273C 4.19721,12.5273 3.5256,13.2066 3.5256,14.0363C 3.5256,14.866 4.19721,15.5454 5.02727,15.5454C 5.85732,15.5454 6.53633,14.866 6.53633,14.0363C 6.53633,13.2066 5.85732,12.5273 5.02727,12.5273 Z M 12.5726,12.5273C 11.7429,12.5273 11.0709,13.2066 11.0709,14.0363C 11.0709,14.866 11.7429,15.5454 12.5726,15.5454C 13.4023,15.5454 14.0816,14.866 14.0816,14.0363C 14.0816,13.2066 13.4023,12.5273 12.5726,12.5273 Z")
						},
						CornerRadius = new CornerRadius(4),
						HorizontalAlignment = HorizontalAlignment.Center,
						VerticalAlignment = VerticalAlignment.Stretch,
						MinWidth = 64,
						Margin = new Thickness(6)
					};
				}
				return borderProduct;
			}
		}
		public string ValueText
		{
			get
			{
				return valueText;
			}
			set
			{
				valueText = value;
				// Writing the HTML creates the viewer if needed, even when the cell is not
				// currently a Text cell.
				HTMLViewerText.HTML = value;
			}
		}

		public string ValueProductUID
		{
			get
			{
				return valueProductUID;
			}
			set
			{
				// Stored only; no view displays this UID.
				valueProductUID = value;
			}
		}
		public string ValueList
		{
			get
			{
				return valueList;
			}
			set
			{
				valueList = value;
				StackPanelList.HTML = value;
			}
		}
		public int ValueInt
		{
			get
			{
				return valueInt;
			}
			set
			{
				valueInt = value;
				// The display uses group separators, while the Value form uses
				// ZalvaRo.NG.IntToString instead.
				TextBlockInt.Text = value.ToString("#,0");
			}
		}
		public double ValueDouble
		{
			get
			{
				return valueDouble;
			}
			set
			{
				valueDouble = value;
				// Two decimals for display; for example, 1234.567 shows as 1,234.57 in a culture
				// with comma groups and dot decimals.
				TextBlockDouble.Text = value.ToString("#,0.00");
			}
		}
		public DateTime ValueDate
		{
			get
			{
				return valueDate;
			}
			set
			{
				valueDate = value;
				TextBlockDate.Text = value.ToString("d");
			}
		}
		public bool ValueBoolean
		{
			get
			{
				return valueBoolean;
			}
			set
			{
				valueBoolean = value;
				// True gives a solid SteelBlue dot; false gives a faint grey dot at 0.2 opacity,
				// so the cell never looks empty.
				if(value)
				{
					EllipseBoolean.Fill = Brushes.SteelBlue;
					EllipseBoolean.Opacity = 1.0;
				}
				else
				{
					EllipseBoolean.Fill = Brushes.Gray;
					EllipseBoolean.Opacity = 0.2;
				}
			}
		}
		public NGPictureCell ValuePictureUID
		{
			get
			{
				return valuePictureUID;
			}
			set
			{
				valuePictureUID = value;
				UpdatePicture();
			}
		}
		public NGIconCell ValueIconUID
		{
			get
			{
				return valueIconUID;
			}
			set
			{
				valueIconUID = value;
				UpdateIcon();
			}
		}
		public NGButtonCell ValueButton
		{
			get
			{
				return valueButton;
			}
			set
			{
				valueButton = value;
				// An empty caption hides the button. Otherwise BorderButton is read first, which
				// creates textBlockButton before its text is written.
				if(ValueButton.Caption == "")
					BorderButton.Visibility = Visibility.Collapsed;
				else
				{
					BorderButton.Visibility = Visibility.Visible;
					textBlockButton.Text = valueButton.Caption;
				}
			}
		}

		/// <summary>
		/// Storage form of the cell; SetValue and GetValue handle the prefix.
		/// </summary>
		public string Value
		{
			get
			{
				return GetValue();
			}
			set
			{
				SetValue(value);
			}
		}
		/// <summary>
		/// A cell is a header in grid row 0 when the table has column headers, or in grid column 0
		/// when it has row headers. Position comes from this control's Grid attached properties.
		/// </summary>
		public bool IsHeader
		{
			get
			{
				if(OwnerTable.ColumnHeaders && Grid.GetRow(this) == 0)
					return true;
				if(OwnerTable.RowHeaders && Grid.GetColumn(this) == 0)
					return true;
				return false;
			}
		}

		/// <summary>
		/// An empty UID clears the viewer at once; otherwise the load is queued and a callback
		/// applies later. On failure the value is replaced by a cell built from an empty string,
		/// which runs UpdatePicture again through the setter, and the viewer is cleared.
		/// </summary>
		private void UpdatePicture()
		{
			if(valuePictureUID.PictureUID == "")
			{
				PictureViewer.Picture = null;
				return;
			}
			OwnerTable.Session.PictureController.QueueLoadAncestorsAndItem(valuePictureUID.PictureUID,
				r =>
				{
					PictureViewer.Picture = r.Item.FileWeb;
				}
				, x =>
				{
					ValuePictureUID = new NGPictureCell("");
					PictureViewer.Picture = null;
				});
		}
		/// <summary>
		/// Loads the icon style collections and takes the first collection whose items contain the
		/// UID, then sets the preview path and size and shows the viewer. If no collection has it,
		/// the viewer keeps its previous state; on load failure it is cleared and hidden.
		/// valueIconUID is read when the callback runs, not when the load was queued.
		/// </summary>
		private void UpdateIcon()
		{
			if(valueIconUID.IconUID == "")
			{
				IconViewer.Source = null;
				iconViewer.Visibility = Visibility.Collapsed;
				return;
			}
			OwnerTable.Session.StyleControllerIcon.QueueLoadStyleCollectionFromServer(
				r =>
				{
					foreach(var sc in r.Values)
					{
						if(sc.Items.ContainsKey(valueIconUID.IconUID))
						{
							IconViewer.Path = ZalvaRo.NG.CombinePathsUnix("classes/plugins/ngpluginicon/styles/", sc.Items[valueIconUID.IconUID].Preview);
							iconViewer.Width = valueIconUID.Size;
							iconViewer.Height = valueIconUID.Size;
							iconViewer.Visibility = Visibility.Visible;
							return;
						}
					}
				}
				, x =>
				{
					IconViewer.Source = null;
					iconViewer.Visibility = Visibility.Collapsed;
				});
		}

		/// <summary>
		/// Swaps the single child of borderMain, creating the view on first use. A type not listed
		/// leaves the current child in place.
		/// </summary>
		private void UpdateCell()
		{
			switch(cellType)
			{
				case CellTypes.Empty: borderMain.Child = TextBlockEmpty; break;
				case CellTypes.Text: borderMain.Child = HTMLViewerText; break;
				case CellTypes.Int: borderMain.Child = TextBlockInt; break;
				case CellTypes.Double: borderMain.Child = TextBlockDouble; break;
				case CellTypes.Date: borderMain.Child = TextBlockDate; break;
				case CellTypes.Boolean: borderMain.Child = EllipseBoolean; break;
				case CellTypes.Picture: borderMain.Child = PictureViewer; break;
				case CellTypes.Button: borderMain.Child = BorderButton; break;
				case CellTypes.Icon: borderMain.Child = IconViewer; break;
				case CellTypes.List: borderMain.Child = StackPanelList; break;
				case CellTypes.Product: borderMain.Child = BorderProduct; break;
			}
		}

		/// <summary>
		/// Splits off the first four characters as the type prefix. A string shorter than four
		/// characters, an empty string or an unknown prefix makes the cell Empty. For example,
		/// int:42 sets CellType to Int, whose conversion runs first, and then sets ValueInt from
		/// ZalvaRo.NG.StringToInt of 42.
		/// </summary>
		private void SetValue(string value)
		{
			string valuePart = "";
			string typePart = "";
			if(value.Length >= 4)
			{
				valuePart = value.Substring(4);
				typePart = value.Substring(0, 4);
			}
			switch(typePart)
			{
				case PrefixText: CellType = CellTypes.Text; ValueText = valuePart; break;
				case PrefixInt: CellType = CellTypes.Int; ValueInt = ZalvaRo.NG.StringToInt(valuePart); break;
				case PrefixDouble: CellType = CellTypes.Double; ValueDouble = ZalvaRo.NG.StringToFloat(valuePart); break;
				case PrefixDate: CellType = CellTypes.Date; ValueDate = ZalvaRo.NG.StringToDateTime(valuePart); break;
				case PrefixBoolean: CellType = CellTypes.Boolean; ValueBoolean = ZalvaRo.NG.StringToBool(valuePart); break;
				case PrefixPicture: CellType = CellTypes.Picture; ValuePictureUID = new NGPictureCell(valuePart); break;
				case PrefixIcon: CellType = CellTypes.Icon; ValueIconUID = new NGIconCell(valuePart); break;
				case PrefixButton: CellType = CellTypes.Button; ValueButton = new NGButtonCell(valuePart); break;
				case PrefixList: CellType = CellTypes.List; ValueList = valuePart; break;
				case PrefixProduct: CellType = CellTypes.Product; ValueProductUID = valuePart; break;
				default: CellType = CellTypes.Empty; break;
			}
		}
		/// <summary>
		/// Writes the prefix for the current type followed by its payload, using the same prefix
		/// set SetValue reads. Picture, Icon and Button use string concatenation of those objects.
		/// Empty gives an empty string, which SetValue maps back to Empty.
		/// </summary>
		private string GetValue()
		{
			switch(CellType)
			{
				case CellTypes.Text: return PrefixText + ValueText;
				case CellTypes.Int: return PrefixInt + ZalvaRo.NG.IntToString(ValueInt);
				case CellTypes.Double: return PrefixDouble + ZalvaRo.NG.FloatToString(ValueDouble);
				case CellTypes.Date: return PrefixDate + ZalvaRo.NG.DateTimeToString(ValueDate, true);
				case CellTypes.Boolean: return PrefixBoolean + ZalvaRo.NG.BoolToString(ValueBoolean);
				case CellTypes.Picture: return PrefixPicture + ValuePictureUID;
				case CellTypes.Icon: return PrefixIcon + ValueIconUID;
				case CellTypes.Button: return PrefixButton + ValueButton;
				case CellTypes.List: return PrefixList + ValueList;
				case CellTypes.Product: return PrefixProduct + ValueProductUID;
				default: return "";
			}
		}

		/// <summary>
		/// Registered with a null default, so OwnerTable stays null until assigned or bound.
		/// </summary>
		public static readonly DependencyProperty OwnerTableProperty =
			DependencyProperty.Register("OwnerTable", typeof(FlexTable), typeof(FlexTableCell),
			new UIPropertyMetadata(null));
	}
}
