/*
 * Edits a tile slider's settings in a modal WPF dialog. The constructor fills the navigation and
 * bullet style lists, the Loaded handler copies the caller's settings object into the controls,
 * and OK validates the controls and only then writes them back into that same object before
 * closing with a true result. Copy and Paste move the whole set of control values through the
 * clipboard as an XML string under a custom data format. The nested Settings class holds the
 * values and converts them to and from that XML.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using NGPluginParagraphTileSliderNS.Properties;
using ZalvaRo;
using static ZalvaRo.NGPicture;
using ZalvaRo.UI;


namespace NGPluginParagraphTileSliderNS {
public partial class WindowSettings : Window {
	/// <summary>
	/// The caller's object, edited in place. Only a successful OK writes to it, so closing the
	/// dialog any other way leaves it as it was.
	/// </summary>
	private Settings settings;
	public WindowSettings(Settings settings) {
		this.settings = settings;
		InitializeComponent();
		// The keys are the style names stored in Settings.NavStyle and compared with "none" in
		// Validate. Each value is that style's preview brush from the window resources.
		listBoxNavStyle.ItemsSource = new Dictionary<string, Brush>() {
			{ "none", (Brush)Resources["arrownone"] },
			{ "chevronsmall", (Brush)Resources["arrowchevronsmall"] },
			{ "chevron", (Brush)Resources["arrowchevron"] },
			{ "arrowsmall", (Brush)Resources["arrowarrowsmall"] },
			{ "arrow", (Brush)Resources["arrowarrow"] },
			{ "edgesmall", (Brush)Resources["arrowedgesmall"] },
			{ "edge", (Brush)Resources["arrowedge"] },
			{ "roundsmall", (Brush)Resources["arrowroundsmall"] },
			{ "round", (Brush)Resources["arrowround"] },
			{ "trianglesmall", (Brush)Resources["arrowtrianglesmall"] },
			{ "triangle", (Brush)Resources["arrowtriangle"] },
			{ "triangleroundedsmall", (Brush)Resources["arrowtriangleroundedsmall"] },
			{ "trianglerounded", (Brush)Resources["arrowtrianglerounded"] },
			{ "swipe", (Brush)Resources["arrowswipe"] },
			{ "finger", (Brush)Resources["arrowfinger"] },
			{ "bent", (Brush)Resources["arrowbent"] },
			{ "circle", (Brush)Resources["arrowcircle"] },
			{ "hollow", (Brush)Resources["arrowhollow"] },
			{ "double", (Brush)Resources["arrowdouble"] },
			{ "thick", (Brush)Resources["arrowthick"] }
		};
		// Same layout as the navigation list. Validate rejects the pair where both lists are set
		// to "none".
		listBoxBulletStyle.ItemsSource = new Dictionary<string, Brush>() {
			{ "none", (Brush)Resources["bulletnone"] },
			{ "circletiny", (Brush)Resources["bulletcircletiny"] },
			{ "circlesmall", (Brush)Resources["bulletcirclesmall"] },
			{ "circle", (Brush)Resources["bulletcircle"] },
			{ "dottiny", (Brush)Resources["bulletdottiny"] },
			{ "dotsmall", (Brush)Resources["bulletdotsmall"] },
			{ "dot", (Brush)Resources["bulletdot"] },
			{ "buttontiny", (Brush)Resources["bulletbuttontiny"] },
			{ "buttonsmall", (Brush)Resources["bulletbuttonsmall"] },
			{ "button", (Brush)Resources["bulletbutton"] },
			{ "buttonrecttiny", (Brush)Resources["bulletbuttonrecttiny"] },
			{ "buttonrectsmall", (Brush)Resources["bulletbuttonrectsmall"] },
			{ "buttonrect", (Brush)Resources["bulletbuttonrect"] },
			{ "roundtiny", (Brush)Resources["bulletroundtiny"] },
			{ "roundsmall", (Brush)Resources["bulletroundsmall"] },
			{ "round", (Brush)Resources["bulletround"] },
			{ "star", (Brush)Resources["bulletstar"] },
			{ "diamond", (Brush)Resources["bulletdiamond"] }
		};
	}
	/// <summary>
	/// True only after OK passed validation, which means the settings object has already been
	/// updated.
	/// </summary>
	public static bool Show(Settings settings) {
		return new WindowSettings(settings) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
	}
	public static bool Show(Settings settings, Window owner) {
		return new WindowSettings(settings) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
	}
	/// <summary>
	/// Looks up the window that holds the control and uses it as the owner, so the dialog centres
	/// over it.
	/// </summary>
	public static bool Show(Settings settings, Control owner) {
		return Show(settings, NGUI.GetParentWindow(owner));
	}
	/// <summary>
	/// Validation runs before anything is written, so a rejected OK leaves the settings object
	/// untouched.
	/// </summary>
	private bool Accept() {
		if (Validate()) {
			ReadFromControls();
			return true;
		}
		return false;
	}
	private void WriteToControls() {
		ReadFromSettings(settings);
	}
	/// <summary>
	/// Pushes a Settings object into the controls. It runs for the caller's object on load and for
	/// a temporary object on paste.
	/// </summary>
	private void ReadFromSettings(Settings settings) {
		comboBoxRatioDesktop.SelectedRatio = settings.CropRatioDesktop;
		comboBoxRatioMobile.SelectedRatio = settings.CropRatioMobile;
		checkBoxPanorama.IsChecked = settings.Panorama;
		checkBoxTouchGestures.IsChecked = settings.TouchGestures;
		checkBoxUseLightbox.IsChecked = settings.UseLightbox;
		listBoxNavStyle.SelectedValue = settings.NavStyle;
		// Scrolls the chosen preview into view, since the list may be longer than its visible
		// area.
		listBoxNavStyle.ScrollIntoView(listBoxNavStyle.SelectedItem);
		listBoxBulletStyle.SelectedValue = settings.BulletStyle;
		listBoxBulletStyle.ScrollIntoView(listBoxBulletStyle.SelectedItem);
		textBoxRoundedCorners.Value = settings.TileRoundedCorners;
		textBoxGutter.Value = settings.TileGutter;
		sliderShadow.Value = settings.TileShadow;
	}
	private void ReadFromControls() {
		WriteToSettings(settings);
	}
	/// <summary>
	/// Copies the controls into the given object. The .Value.Value reads throw on an empty number
	/// box, which is why OK and Copy call Validate first.
	/// </summary>
	private void WriteToSettings(Settings settings) {
		settings.CropRatioDesktop = comboBoxRatioDesktop.SelectedRatio;
		settings.CropRatioMobile = comboBoxRatioMobile.SelectedRatio;
		settings.Panorama = checkBoxPanorama.IsChecked.Value;
		settings.NavStyle = (string)listBoxNavStyle.SelectedValue;
		settings.BulletStyle = (string)listBoxBulletStyle.SelectedValue;
		settings.TileRoundedCorners = textBoxRoundedCorners.Value.Value;
		settings.TileGutter = textBoxGutter.Value.Value;
		// The slider's double is truncated toward zero, so 3.7 is stored as 3.
		settings.TileShadow = (int)sliderShadow.Value;
		settings.UseLightbox = checkBoxUseLightbox.IsChecked.Value;
		settings.TouchGestures = checkBoxTouchGestures.IsChecked.Value;
	}
	/// <summary>
	/// The checks run in order. The first one that fails shows its message, moves focus to the
	/// offending control and returns false.
	/// </summary>
	private bool Validate() {
		if (!textBoxRoundedCorners.Value.HasValue) {
			MessageBox.Show((string)Resources["illegalRoundedCorners"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			textBoxRoundedCorners.FocusEx();
			return false;
		}
		if (!textBoxGutter.Value.HasValue) {
			MessageBox.Show((string)Resources["illegalGutter"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			textBoxGutter.FocusEx();
			return false;
		}
		// At least one way to navigate the slider must remain, either arrows or bullets.
		if ((string)listBoxNavStyle.SelectedValue == "none" && (string)listBoxBulletStyle.SelectedValue == "none") {
			MessageBox.Show((string)Resources["noNav"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			listBoxNavStyle.Focus();
			return false;
		}
		return true;
	}
	private void buttonCancel_Click(object sender, RoutedEventArgs e) {
	}
	private void buttonOK_Click(object sender, RoutedEventArgs e) {
		if (Accept()) {
			// Setting DialogResult closes the modal window and makes ShowDialog return true.
			DialogResult = true;
		}
	}
	/// <summary>
	/// The controls are filled here rather than in the constructor, after the lists already have
	/// their items, so SelectedValue can match a key.
	/// </summary>
	private void Window_Loaded(object sender, RoutedEventArgs e) {
		WriteToControls();
	}
	/// <summary>
	/// Paste is enabled only while the clipboard holds the custom format. A clipboard exception is
	/// swallowed, and CanExecute then keeps its default of false.
	/// </summary>
	private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		try {
			DataObject data = Clipboard.GetDataObject() as DataObject;
			if (data != null && data.GetDataPresent("NGTileSettings")) {
				e.Handled = true;
				e.CanExecute = true;
			}
		} catch (Exception) {
		}
	}
	private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e) {
		try {
			DataObject data = Clipboard.GetDataObject() as DataObject;
			if (data != null) {
				string text = data.GetData("NGTileSettings") as string;
				if (text != null) {
					// The temporary object starts from the current control values, so any element
					// missing from the pasted XML keeps what is on screen. For example, XML that
					// holds only TileGutter changes only the gutter. Malformed XML, or an empty
					// number box, throws here, and the catch leaves the controls unchanged.
					Settings pasted = new Settings();
					WriteToSettings(pasted);
					pasted.ParseString(text);
					ReadFromSettings(pasted);
				}
			}
		} catch (Exception) {
		}
	}
	private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e) {
		// Validate guards the Value reads in WriteToSettings. The XML is placed under the same
		// format name that Paste looks for.
		if (Validate()) {
			Settings copied = new Settings();
			WriteToSettings(copied);
			Clipboard.SetDataObject(new DataObject("NGTileSettings", copied.ToString()));
		}
	}
	private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
		NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTileSlider.HelpFileHelper, this);
	}
	#region Persistence
	// =====
	public class Settings {
		public CropSetting.CropRatios CropRatioDesktop;
		public CropSetting.CropRatios CropRatioMobile;
		public bool Panorama;
		public string NavStyle;
		public string BulletStyle;
		public int TileRoundedCorners;
		public int TileGutter;
		public int TileShadow;
		public bool UseLightbox;
		public bool TouchGestures;
		/// <summary>
		/// These element names, not the field names, form the clipboard format (TileRatio holds
		/// CropRatioDesktop, SliderNavStyle holds NavStyle), and they must match the names read in
		/// ParseString.
		/// </summary>
		public override string ToString() {
			return
				new XElement("Settings",
					new XElement("TileRatio", NG.EnumToString(CropRatioDesktop)),
					new XElement("TileRatioMobile", NG.EnumToString(CropRatioMobile)),
					new XElement("Panorama", NG.BoolToString(Panorama)),
					new XElement("SliderNavStyle", NavStyle),
					new XElement("SliderBulletStyle", BulletStyle),
					new XElement("TileRoundedCorners", NG.IntToString(TileRoundedCorners)),
					new XElement("TileGutter", NG.IntToString(TileGutter)),
					new XElement("TileShadow", NG.IntToString(TileShadow)),
					new XElement("UseLightbox", NG.BoolToString(UseLightbox)),
					new XElement("TouchGestures", NG.BoolToString(TouchGestures))).ToString();
		}
		/// <summary>
		/// Every element is optional, and a missing one leaves its field unchanged. XElement.Parse
		/// throws on text that is not well-formed XML.
		/// </summary>
		public void ParseString(string data) {
			XElement x = XElement.Parse(data);
			if (x.Element("TileRatio") != null) {
				CropRatioDesktop = NG.StringToEnum(x.Element("TileRatio").Value, CropSetting.CropRatios.Ratio16by9);
			}
			if (x.Element("TileRatioMobile") != null) {
				CropRatioMobile = NG.StringToEnum(x.Element("TileRatioMobile").Value, CropSetting.CropRatios.Ratio1by1);
			}
			if (x.Element("Panorama") != null) {
				Panorama = NG.StringToBool(x.Element("Panorama").Value);
			}
			if (x.Element("SliderNavStyle") != null) {
				NavStyle = x.Element("SliderNavStyle").Value;
			}
			if (x.Element("SliderBulletStyle") != null) {
				BulletStyle = x.Element("SliderBulletStyle").Value;
			}
			if (x.Element("TileRoundedCorners") != null) {
				TileRoundedCorners = NG.StringToInt(x.Element("TileRoundedCorners").Value);
			}
			if (x.Element("TileGutter") != null) {
				TileGutter = NG.StringToInt(x.Element("TileGutter").Value);
			}
			if (x.Element("TileShadow") != null) {
				TileShadow = NG.StringToInt(x.Element("TileShadow").Value);
			}
			if (x.Element("UseLightbox") != null) {
				UseLightbox = NG.StringToBool(x.Element("UseLightbox").Value);
			}
			if (x.Element("TouchGestures") != null) {
				TouchGestures = NG.StringToBool(x.Element("TouchGestures").Value);
			}
		}
	}
	// =====
	#endregion
}


} /* NS */
