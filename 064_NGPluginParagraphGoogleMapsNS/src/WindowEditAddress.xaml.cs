/*
 * Runs a modal dialog that turns a typed address into coordinates through the Google Geocoding XML
 * API. Show opens the window. Loading fills the text box from the shared GoogleMapsAddress. OK
 * validates the text and, if the address changed, sends GetCoordinate to the session's secondary
 * queue with success and error callbacks. HandleSuccess writes the coordinates and address into
 * the shared object and closes with true. HandleError re-enables the buttons and reports the
 * problem, leaving the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;
using System.Xml;

namespace NGPluginParagraphGoogleMapsNS
{
	/// <summary>
	/// Interaction logic for WindowEditAddress.xaml
	/// </summary>
	public partial class WindowEditAddress : Window
	{
		#region member
		
		/// <summary>
		/// The caller's object: read for the initial address and the API key, and written only in
		/// HandleSuccess.
		/// </summary>
		private GoogleMapsAddress originalAddress;
		private NGSession session;
		private bool busy;

		#endregion

		#region properties
	
		/// <summary>
		/// Setting Busy disables OK and Cancel while a lookup is queued, so a second request cannot
		/// be started from the buttons before the first one reports back.
		/// </summary>
		private bool Busy
		{
			get	{ return busy; }
			set
			{
				busy = value;
				buttonOK.IsEnabled = !busy;
				buttonCancel.IsEnabled = !busy;
			}
		}
		
		#endregion
		
		#region constructor
		
		public WindowEditAddress(GoogleMapsAddress originalAddress, NGSession session)
		{
			this.originalAddress = originalAddress;
			this.session = session;
			InitializeComponent();
		}

		#endregion

		#region public operations
		
		public static bool Show(GoogleMapsAddress originalAddress, NGSession session)
		{
			WindowEditAddress window = new WindowEditAddress(originalAddress, session);
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			// ShowDialog returns a nullable bool, so both null and false count as not accepted.
			return window.ShowDialog() == true;
		}

		public static bool Show(GoogleMapsAddress originalAddress, NGSession session, Window owner)
		{
			WindowEditAddress window = new WindowEditAddress(originalAddress, session);
			window.Owner = owner;
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true;
		}

		public static bool Show(GoogleMapsAddress originalAddress, NGSession session, Control owner)
		{
			// Looks up the window that contains the control and opens the dialog centered on that
			// window.
			return Show(originalAddress, session, NGUI.GetParentWindow(owner));
		}

		#endregion

		#region private and protected operations
		
		private void Accept()
		{
			if (Validate())
				ReadFromControls();
		}

		private void WriteToControls()
		{
			textBoxAddress.Text = originalAddress.Address;
			textBoxAddress.Focus();
		}

		private void ReadFromControls()
		{
			string original = textBoxAddress.Text.Trim();
			// The text is already trimmed by Validate. An unchanged address queues no lookup and
			// closes with false, so the caller keeps its existing coordinates.
			if (originalAddress.Address != original)
			{
				Busy = true;
				session.SecondaryQueue.Add(new NGQueuedTask<string, string[]>(GetCoordinate, original, HandleSuccess, HandleError));
			}
			else
				this.DialogResult = false;
		}
		
		private void HandleSuccess (string[] coordinate)
		{
			Busy = false;
			// Index 0 is latitude and index 1 is longitude, the order GetCoordinate returns them
			// in.
			originalAddress.Latitude = coordinate[0];
			originalAddress.Longitude = coordinate[1];
			originalAddress.Address = textBoxAddress.Text.Trim();
			this.DialogResult = true;
		}
		
		private void HandleError (Exception ex)
		{
			Busy = false;
			if(ex is ZeroResultsException)
			{
				MessageBox.Show(string.Format((string)Resources["zeroResults"], textBoxAddress.Text), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxAddress.Focus();
				return;
			}
			if(ex is RequestDeniedException)
			{
				MessageBox.Show((string)Resources["requestDenied"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxAddress.Focus();
				return;
			}

			// Any other failure, including the InvalidOperationException thrown for an unknown
			// status, goes to the generic handler; the buttons are already enabled again.
			NGUI.HandleException(ex);
		}

		string[] GetCoordinate (string address)
		{
			// The address is URL-encoded and the stored API key is appended; gl=de asks the
			// service to bias results toward that region.
			String url = "https://maps.googleapis.com/maps/api/geocode/xml?address="+HttpPostRequest.UrlEncode(address)+"&sensor=false&gl=de&key="+originalAddress.ApiKey;
			
			string status="";
			bool found = false;
			string longitude="";
			string latitude="";
			
            XmlDocument doc = new XmlDocument();
            // XmlDocument.Load fetches and parses the URL in one blocking call, which is why this
            // method runs on the queue instead of in the click handler.
            doc.Load(url);
			
            foreach (XmlNode geocoderesponse in doc.ChildNodes)
            {
	            if ((geocoderesponse.Name == "GeocodeResponse") && (geocoderesponse.HasChildNodes))
				{
					foreach (XmlNode innerProperty in geocoderesponse.ChildNodes)
					{
			            if (innerProperty.Name == "status")
			            {
			                status = innerProperty.InnerText;
			            }
			            // The found flag keeps only the first result that contains a lat or lng
			            // value; with two matching results, the second one's location is ignored.
			            if ((innerProperty.Name == "result") && (found==false) && (innerProperty.HasChildNodes))
			            {
			                foreach (XmlNode propertyGeometry in innerProperty.ChildNodes)
			                {
						        if ((propertyGeometry.Name == "geometry") && (propertyGeometry.HasChildNodes))
						        {
							        foreach (XmlNode propertyLocation in propertyGeometry.ChildNodes)
							        {
							            if ((propertyLocation.Name == "location") && (propertyLocation.HasChildNodes))
							            {
							                foreach (XmlNode coordinates in propertyLocation.ChildNodes)
							                {
							                    if (coordinates.Name=="lat")
							                    {
							                        latitude = coordinates.InnerText;
							                        found=true;
							                    }
							                    if (coordinates.Name=="lng")
							                    {
							                        longitude = coordinates.InnerText;
							                        found=true;
							                    }
							                }
							             }
							        }
						        }
					        }
								            
			            }
					}
	            }
			}
            // Any other status than OK is raised as an error and never counts as success.
            if (status == "ZERO_RESULTS") { throw new ZeroResultsException(); }
            if (status == "REQUEST_DENIED") {throw new RequestDeniedException();}
            if (status != "OK") { throw new InvalidOperationException(status); }
			// With status OK but no location element in the response, both strings stay empty.
			return new string[] {latitude,longitude};
		}

		private bool Validate()
		{
			
			// The trimmed text is written back into the box, so ReadFromControls and HandleSuccess
			// see the same value that was checked here.
			textBoxAddress.Text = textBoxAddress.Text.Trim();
			if (textBoxAddress.Text == string.Empty)
			{
				MessageBox.Show((string)Resources["noAddress"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxAddress.Focus();
				return false;
			}
			return true;
		}

		#endregion

		#region event handler

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		/// <summary>
		/// The text box is filled only after the window has loaded, so the Focus call inside
		/// WriteToControls can take effect.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		#endregion
	}
}
