/*
 * Holds the persisted state of a map paragraph and a small address object that the address dialog
 * fills in. NGPluginParagraphGoogleMaps maps each property to a stored field through attributes in
 * a shared domain. The constructor sets the defaults for a new paragraph. The editor control
 * copies values between these properties and its controls, and GoogleMapsAddress carries an
 * address, its coordinates and the API key into the edit dialog and back.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Markup;
using System.Windows.Threading;
using ZalvaRo;

namespace NGPluginParagraphGoogleMapsNS
{
		/// <summary>
		/// A mutable carrier handed to WindowEditAddress, which writes the geocoded coordinates and
		/// the trimmed address back into this same instance.
		/// </summary>
		public class GoogleMapsAddress
		{
		 	public string Address="";
			public string Longitude="";
			public string Latitude="";
			public string ApiKey="";
		}

		[NGObjectMapped("NGPluginParagraph")]
		public class NGPluginParagraphGoogleMaps : NGPluginParagraph
		{
			/// <summary>
			/// The domain name that every property attribute in this class uses.
			/// </summary>
			public const string DomainParagraphGoogleMaps = "paragraphgmaps";	
			
			//Wrapping Ratioarr 0 = 1 / 3
			//1 = 0.5625
			//2 = 0.75
			//3 = 1
			//4 = 1.33
			//5 = 3
			public double[] ratioarr = new double[]{0.333333 , 0.5625, 0.75, 1, 1.333333, 3};
			
			#region constructor
			
			/// <summary>
			/// Defaults for a new paragraph: no coordinates, zoom 15, a dynamic road map, no popup,
			/// and a ratio of 0.75, which matches ratioarr index 2 so the editor can select it.
			/// </summary>
			public NGPluginParagraphGoogleMaps()
			{
				PluginName = "NGPluginParagraphGoogleMaps";
				this.Latitude = "";
				this.Longitude = "";
				this.Zoom = 15;
				this.DynMap=true;
				this.MapType = "ROADMAP";
				this.ShowControls = false;
				this.NoPopup = true;
				this.Popup = "";
				this.Address = "";
				this.mratio = 0.75;
				this.ApiKey = "";
				this.RequestAllwaysFullwidth=false;
			}

			#endregion

			#region properties

           /// <summary>
           /// The only property marked Localized, so the popup text can differ by language.
           /// </summary>
           [NGObjectMappedPropertyAttribute("popup", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphGoogleMaps, Localized = true)]
			public string Popup {
				get ;
				set ;
			}             
            [NGObjectMappedPropertyAttribute("maptype", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphGoogleMaps)]
			public string MapType {
				get ;
				set;
			}
             [NGObjectMappedPropertyAttribute("nopopup", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGoogleMaps)]
			public bool NoPopup {
				get;
				set;
			}
            [NGObjectMappedPropertyAttribute("dynmap", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGoogleMaps)]
			public bool DynMap {
				get;
				set;
			}
            [NGObjectMappedPropertyAttribute("showcontrols", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGoogleMaps)]
			public bool ShowControls {
				get;
				set;
			}
            [NGObjectMappedPropertyAttribute("zoom", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphGoogleMaps)]
			public int Zoom {
				get;
				set;
			}

            /// <summary>
            /// Coordinates are stored as text in the form the geocoding response returned them, not
            /// parsed into numbers.
            /// </summary>
            [NGObjectMappedPropertyAttribute("longitude", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphGoogleMaps)]
			public string Longitude {
				get;
				set;
			}
            [NGObjectMappedPropertyAttribute("latitude", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphGoogleMaps)]
			public string Latitude {
				get;
				set;
			}
            [NGObjectMappedPropertyAttribute("address", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphGoogleMaps)]
			public string Address {
				get;
				set;
			}
			
            /// <summary>
            /// Stored as a float, but the editor only writes values taken from ratioarr and only
            /// selects values that exactly match one of them.
            /// </summary>
            [NGObjectMappedPropertyAttribute("mratio", NGProperty.PropertyTypes.TypeFloat, Domain = DomainParagraphGoogleMaps)]
			public double mratio { 
				get;
				set;
			}
			
            [NGObjectMappedPropertyAttribute("apikey", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphGoogleMaps)]
			public string ApiKey {
				get;
				set;
			}
            [NGObjectMappedPropertyAttribute("requestallwaysfullwidth", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGoogleMaps)]
			public bool RequestAllwaysFullwidth {
				get;
				set;
			}

			#endregion

			#region public operations
			
			/// <summary>
			/// Creates a fresh instance with the constructor defaults, then lets CloneTo copy the
			/// mapped state of this paragraph onto it.
			/// </summary>
			public override NGObjectMapped Clone()
			{
				NGPluginParagraphGoogleMaps clone = new NGPluginParagraphGoogleMaps();
				this.CloneTo(clone);
				return clone;
			}

			#endregion

			#region protected operations

			public override FrameworkElement CreatePreview()
			{
				return new Preview();
			}

			#endregion
		}
}
