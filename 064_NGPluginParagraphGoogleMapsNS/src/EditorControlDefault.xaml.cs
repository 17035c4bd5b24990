/*
 * Lets the user edit the settings of a map paragraph in WPF controls and write them back to it.
 * WriteToControls copies a paragraph into the controls and keeps its coordinates in two private
 * fields. Button_Click can replace those coordinates through the address dialog. ReadFromControls
 * then stores the fields and control values back into the paragraph. The two radio buttons show or
 * hide the options that only apply to the dynamic map.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphGoogleMapsNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Coordinates of the current address, kept here because no control displays them; set by
		/// WriteToControls or an accepted address dialog and saved by ReadFromControls.
		/// </summary>
		string latitude = "";
		string longitude = "";
		const string UrlGetApi = "https://console.developers.google.com/flows/enableapi?apiid=static_maps_backend,maps_backend,geocoding_backend&keyType=CLIENT_SIDE&reusekey=true&hl=de";

		public EditorControlDefault(NGSession session)
		{
			InitializeComponent();
			Session = session;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			NGPluginParagraphGoogleMaps p = paragraph as NGPluginParagraphGoogleMaps;
			if (p != null) 
			{
				p.Zoom = (int)sliderZoom.Value;
				p.MapType = ((ComboBoxItem)comboBoxType.SelectedItem).Tag.ToString();
				// The checkbox has the opposite meaning of ShowControls: a checked box stores
				// false, and WriteToControls inverts it again when loading.
				p.ShowControls = (chkShowControls.IsChecked == false);
				// A popup that is empty or only whitespace after trimming sets NoPopup to true,
				// and the trimmed text is what gets stored.
				p.NoPopup = (editorPopup.HTML.Trim() == "");
				p.Popup = editorPopup.HTML.Trim();
				p.DynMap = (radioDynamicMap.IsChecked == true);
				p.Address = textBlockAddress.Text;
				p.Longitude = longitude;
				p.Latitude = latitude;
				// The ratio combo box entries are taken to line up index for index with ratioarr,
				// so the selected index picks the stored ratio value.
				p.mratio = p.ratioarr[comboBoxRatio.SelectedIndex];
				p.ApiKey = textBoxApiKey.Text;
				p.RequestAllwaysFullwidth = (checkBoxRequestAllwaysFullWidth.IsChecked == true);
			}
		}
		
		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);
			NGPluginParagraphGoogleMaps p = paragraph as NGPluginParagraphGoogleMaps;
			if (p != null) 
			{
				latitude = p.Latitude;
				longitude = p.Longitude;
				// The address is shown only when both coordinates are present, so an address saved
				// without coordinates appears blank.
				if(latitude != "" && longitude !="")
				{
					textBlockAddress.Text = p.Address;
				}
				else
				{
					textBlockAddress.Text = "";
				}
				sliderZoom.Value = p.Zoom;
				// Selects the item whose Tag matches MapType; if nothing matches, the current
				// selection stays unchanged.
				for (int loop = 0; loop < comboBoxType.Items.Count; loop++)
				{
					if (((ComboBoxItem)comboBoxType.Items[loop]).Tag.ToString() == p.MapType)
					{
						comboBoxType.SelectedIndex = loop;
					}
				}
				// Exact double comparison, so only a stored mratio equal to an array entry is
				// selected; 0.75 selects index 2.
				for (int loop = 0; loop < ((NGPluginParagraphGoogleMaps)paragraph).ratioarr.Length; loop++)
				{
					if (((NGPluginParagraphGoogleMaps)paragraph).ratioarr[loop] == p.mratio)
					{
						comboBoxRatio.SelectedIndex = loop;
					}
				}
				chkShowControls.IsChecked = !p.ShowControls;
				editorPopup.HTML = p.Popup;
				radioStaticMap.IsChecked = !p.DynMap;
				textBoxApiKey.Text = p.ApiKey;
				checkBoxRequestAllwaysFullWidth.IsChecked = p.RequestAllwaysFullwidth;
			} 
		}
		
		void radioDynamicMap_Checked(object sender, RoutedEventArgs e)
		{
			activateDeactivate(Visibility.Visible);
		}

		void radioStaticMap_Checked(object sender, RoutedEventArgs e)
		{
			activateDeactivate(Visibility.Collapsed);
		}

		/// <summary>
		/// The null checks cover a Checked event that fires while InitializeComponent is still
		/// building the XAML, before these named elements are assigned.
		/// </summary>
		void activateDeactivate(Visibility mystate)
		{
			if (chkShowControls != null) { chkShowControls.Visibility = mystate; }
			if (editorPopup != null) { editorPopup.Visibility = mystate; }
			if (labelInfoBlase != null) { labelInfoBlase.Visibility = mystate; }
		}

		void Button_Click(object sender, RoutedEventArgs e)
		{
			// Without an API key the address dialog is not opened, because the geocoding request
			// needs the key; the user is offered the key page instead.
			if(textBoxApiKey.Text == "")
			{
				if(MessageBox.Show((string)Resources["getApiKey"], ((string)Resources["getApiKeyTitle"]), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
				{
					ShowGetApi();
				}
				return;
			}
			var myaddress = new GoogleMapsAddress();
			myaddress.Address=textBlockAddress.Text;
			myaddress.ApiKey=textBoxApiKey.Text;
			// The coordinates and address change only if the dialog returns true, which happens
			// after a successful geocoding lookup.
			if(WindowEditAddress.Show(myaddress, Session))
			{
				textBlockAddress.Text = myaddress.Address;
				latitude=myaddress.Latitude;
				longitude=myaddress.Longitude;
			}
		}
		
		void hyperlinkKey_click(object sender, RoutedEventArgs e)
		{
			ShowGetApi();
		}
		
		static void ShowGetApi()
		{
			ZalvaRo.UI.NGUI.OpenUrl(UrlGetApi);
		}
	}
}
