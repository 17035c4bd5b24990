/*
 * Holds the shop-wide settings: currency, number formatting, VAT rates, packaging units, colors,
 * order states and several nested collections. Typed values are paired with a Verbose property
 * that exposes them as a string, list or dictionary. Each Verbose property is tagged with
 * NGObjectMappedProperty, naming its key, type, the shop domain, multiplicity and whether it is
 * localized. The constructor sets the defaults and creates each nested collection once; the
 * Verbose setters then parse into those same instances instead of replacing them. Clone builds a
 * defaulted instance and hands it to the inherited CloneTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Globalization;

namespace ZalvaRo
{
	/// <summary>
	/// Registered under the mapped name "NGSettingsShop". Every mapped property here uses
	/// DomainShop as its domain, and the constructor also assigns it as Id.
	/// </summary>
	[NGObjectMapped("NGSettingsShop")]
	public class NGSettingsShop : NGSetting
	{
		public const string DomainShop = "shop";

		public enum ShopModes
		{
			B2C = 0,
			B2B = 1,
			NoVat = 2
		}

		public enum AccountModes
		{
			Optional = 0,
			Mandatory = 1,
			Disabled = 2,
			MandatoryNoSignup = 3
		}

		public enum DigitModes
		{
			Normal = 0,
			Omit = 1,
			Dash = 2
		}


		/// <summary>
		/// These also serve as fallbacks passed to NGColor.ConvertWebColorToRGB when a stored color
		/// string is read, so each color property has its own default.
		/// </summary>
		public static Color DefaultColorGreen = Color.FromRgb(143, 178, 73);
		public static Color DefaultColorYellow = Color.FromRgb(184, 156, 8);
		public static Color DefaultColorRed = Color.FromRgb(192, 80, 77);

		//################################################################################
		// CONSTRUCTOR
		//################################################################################
		public NGSettingsShop()
			: base()
		{
			//Default values
			this.Currency = "€";
			this.CurrencyCode = "EUR";
			this.WeightUnit = "kg";

			this.DigitMode = DigitModes.Normal;

			this.ShowWizard = true;
			this.ShowMemo = true;
			this.ShowTotalWeight = false;
			this.TrackViews = false;

			// Order matters: DefaultVatRate returns the first entry, which is 19 with these
			// defaults.
			this.VatRates = new List<double> { 19, 7, 0 };

			// DefaultPackagingUnit returns the first entry, "St" with these defaults.
			this.PackagingUnits = new List<string>() { "St", "VPE" };

			this.Countries = new NGCountries();

			this.ShopMode = ShopModes.B2C;
			this.AccountMode = AccountModes.Optional;

			this.Id = NGSettingsShop.DomainShop;

			this.ShippingsMethods = new NGShippingMethods();
			this.PaymentMethods = new NGPaymentMethods();

			// Comma and dot are stored as localized strings; they are separate from the
			// invariant-culture formatting that VatRatesVerbose uses for stored rates.
			this.DecimalPoint = ",";
			this.ThousandsSeparator = ".";
			
			this.ColorRed = NGSettingsShop.DefaultColorRed;
			this.ColorYellow = NGSettingsShop.DefaultColorYellow;
			this.ColorGreen = NGSettingsShop.DefaultColorGreen;
			this.BackgroundColorProductThumbnail = Colors.Transparent;

			this.CustomerProfile = new NGCustomerProfile();
			this.OrderCustomFields = new NGCustomFields();

			this.SumDiscounts = new NGSumDiscounts();
			this.AdvancedProperties = new NGAdvancedPropertyDefinitionCategories();

			this.PreferNewCustomers = true;

			this.HidePrices = false;
			this.PlaceholderPrice = "–/–";

			this.WriteMarkup = false;
			this.Coupons = false;

			this.StartOrderId = 1;

			// Twelve state objects; the array cannot be reassigned from outside, and
			// OrderStatesVerbose only edits the captions of these objects.
			this.OrderStates = new NGOrderState[]
				{
					new NGOrderState(NGOrderState.OrderStates.New),
					new NGOrderState(NGOrderState.OrderStates.Pay),
					new NGOrderState(NGOrderState.OrderStates.Prg),
					new NGOrderState(NGOrderState.OrderStates.Prd),
					new NGOrderState(NGOrderState.OrderStates.Pik),
					new NGOrderState(NGOrderState.OrderStates.Wai),
					new NGOrderState(NGOrderState.OrderStates.Pak),
					new NGOrderState(NGOrderState.OrderStates.Cpl),
					new NGOrderState(NGOrderState.OrderStates.Sby),
					new NGOrderState(NGOrderState.OrderStates.Prb),
					new NGOrderState(NGOrderState.OrderStates.Cnc),
					new NGOrderState(NGOrderState.OrderStates.Unk)
				};
		}

		public NGOrderState[] OrderStates { get; private set; }

		[NGObjectMappedProperty("orderstates", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Localized = true)]
		public Dictionary<string, string> OrderStatesVerbose
		{
			get
			{
				// A new dictionary is built on every read, keyed by the state's enum text.
				// Changing the returned dictionary does not touch the states; it must be assigned
				// back to apply edits.
				Dictionary<string, string> dict = new Dictionary<string, string>();
				foreach (NGOrderState workingState in this.OrderStates)
				{
					dict[NG.EnumToString(workingState.State)] = workingState.Caption;
				}
				return dict;
			}
			set 
			{
				// Only keys that match a known state are used: unknown keys are ignored, and
				// states without a key keep their current caption.
				foreach (NGOrderState workingState in this.OrderStates)
				{
					string id = NG.EnumToString(workingState.State);
					if (value.ContainsKey(id))
					{
						workingState.Caption = value[id];
					}
				}
			}
		}

		public Color BackgroundColorProductThumbnail { get; set; }

		[NGObjectMappedProperty("backgroundcolorproductthumbnail", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar)]
		public string BackgroundColorProductThumbnailVerbose
		{
			// The setter passes Transparent as the fallback, matching the constructor default.
			get { return NGColor.ConvertRGBToWebColor(this.BackgroundColorProductThumbnail); }
			set { this.BackgroundColorProductThumbnail = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
		}

		public Color ColorRed{ get; set; }

		[NGObjectMappedProperty("colorred", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar)]
		public string ColorRedVerbose
		{
			get { return NGColor.ConvertRGBToWebColor(this.ColorRed); }
			// Each color property passes its own default color as the fallback.
			set { this.ColorRed = NGColor.ConvertWebColorToRGB(value, DefaultColorRed); }
		}

		public Color ColorYellow { get; set; }

		[NGObjectMappedProperty("coloryellow", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar)]
		public string ColorYellowVerbose
		{
			get { return NGColor.ConvertRGBToWebColor(this.ColorYellow); }
			set { this.ColorYellow = NGColor.ConvertWebColorToRGB(value, DefaultColorYellow); }
		}

		public Color ColorGreen { get; set; }

		[NGObjectMappedProperty("colorgreen", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar)]
		public string ColorGreenVerbose
		{
			get { return NGColor.ConvertRGBToWebColor(this.ColorGreen); }
			set { this.ColorGreen = NGColor.ConvertWebColorToRGB(value, DefaultColorGreen); }
		}

		//Versandarten
		public NGShippingMethods ShippingsMethods { get; private set; }

		[NGObjectMappedProperty("shippingmethods", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Localized = true)]
		public List<string> ShippingMethodsVerbose
		{
			// The setter parses into the existing collection, so references to ShippingsMethods
			// held elsewhere see the new content; the other collection-backed Verbose properties
			// below work the same way.
			get { return this.ShippingsMethods.ToStringList(); }
			set { this.ShippingsMethods.ParseStringList(value); }
		}

		//PaymentMethods
		public NGPaymentMethods PaymentMethods { get; private set; }

		[NGObjectMappedProperty("paymentmethods", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Localized = true)]
		public List<string> PaymentMethodsVerbose
		{
			get { return this.PaymentMethods.ToStringList(); }
			set { this.PaymentMethods.ParseStringList(value); }
		}

		//SumDiscounts
		public NGSumDiscounts SumDiscounts { get; private set; }

		[NGObjectMappedProperty("sumdiscounts", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar)]
		public string SumDiscountsVerbose
		{
			get { return this.SumDiscounts.ToString(); }
			set { this.SumDiscounts.ParseString(value); }
		}

		//Advanced Properties
		public NGAdvancedPropertyDefinitionCategories AdvancedProperties { get; private set; }

		[NGObjectMappedProperty("advancedproperties", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop, Localized = true)]
		public string AdvancedPropertiesVerbose
		{
			get { return this.AdvancedProperties.ToString(); }
			set { this.AdvancedProperties.ParseString(value); }
		}



		public ShopModes ShopMode { get; set; }

		[NGObjectMappedProperty("shopmode", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop)]
		public string ShopModeVerbose
		{
			get { return NG.EnumToString(this.ShopMode); }
			// B2C is passed to NG.StringToEnum as the default, the same value the constructor
			// sets; AccountModeVerbose and DigitModeVerbose follow this pattern with their own
			// defaults.
			set { this.ShopMode = NG.StringToEnum(value, ShopModes.B2C); }
		}

		public AccountModes AccountMode { get; set; }

		[NGObjectMappedProperty("accountmode", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop)]
		public string AccountModeVerbose
		{
			get { return NG.EnumToString(this.AccountMode); }
			set { this.AccountMode = NG.StringToEnum(value, AccountModes.Optional); }
		}

		public DigitModes DigitMode { get; set; }

		[NGObjectMappedProperty("digitmode", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop)]
		public string DigitModeVerbose
		{
			get { return NG.EnumToString(this.DigitMode); }
			set { this.DigitMode = NG.StringToEnum(value, DigitModes.Normal); }
		}


		//Countries
		public NGCountries Countries { get; private set; }

		[NGObjectMappedProperty("countries", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop, Localized = true)]
		public string CountriesVerbose
		{
			get { return this.Countries.ToString(); }
			set { this.Countries.ParseString(value); }
		}

		public NGCustomerProfile CustomerProfile { get; private set; }

		[NGObjectMappedProperty("customerprofile", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop, Localized = true)]
		public string CustomberProfileVerbose
		{
			get { return this.CustomerProfile.ToString(); }
			set { this.CustomerProfile.ParseString(value); }
		}

		public NGCustomFields OrderCustomFields { get; private set; }

		[NGObjectMappedProperty("ordercustomfields", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop, Localized = true)]
		public string OrderCustomFieldsVerbose
		{
			get { return this.OrderCustomFields.ToString(); }
			set { this.OrderCustomFields.ParseString(value); }
		}




		/// <summary>
		/// Always the same list instance; VatRatesVerbose clears and refills it.
		/// </summary>
		public List<double> VatRates { get; private set; }

		[NGObjectMappedProperty("vatrates", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop)]
		public string VatRatesVerbose
		{
			get 
			{
				// Rates are joined by '|' in the invariant culture, so {19, 7.5, 0} gives
				// "19|7.5|0" whatever the machine's decimal separator is.
				StringBuilder sb = new StringBuilder();
				foreach (double workingRate in this.VatRates)
				{
					if (sb.Length > 0)
					{
						sb.Append('|');
					}
					sb.Append(workingRate.ToString(CultureInfo.InvariantCulture));
				}
				return sb.ToString();
			}
			set
			{
				// The list is cleared before parsing, so a part that fails double.Parse throws
				// with the rates left partly filled; empty parts are skipped, so an empty string
				// gives an empty list.
				this.VatRates.Clear();
				foreach (String subValue in value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Invariant parsing reads "7.5" as 7.5, but "7,5" is taken with ',' as a
					// thousands separator and gives 75.
					this.VatRates.Add(double.Parse(subValue, CultureInfo.InvariantCulture));
				}
			}
		}

		public double DefaultVatRate
		{
			get
			{
				// An empty list yields 0.0, for example after VatRatesVerbose is set to "".
				if (VatRates.Count <= 0)
				{
					return 0.0;
				}
				else
				{
					return VatRates[0];
				}
			}
		}

		public List<string> PackagingUnits { get; private set; }

		[NGObjectMappedProperty("packagingunits", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShop.DomainShop)]
		public string PackagingUnitsVerbose
		{
			get 
			{
				StringBuilder sb = new StringBuilder();
				foreach (string workingUnit in this.PackagingUnits)
				{
					if (sb.Length > 0)
					{
						sb.Append('|');
					}
					// Pipes are removed from each unit so the joined text splits back into the
					// same number of parts; {"St", "a|b"} gives "St|ab".
					sb.Append(workingUnit.Replace("|", ""));
				}
				return sb.ToString();
			}
			set
			{
				this.PackagingUnits.Clear();
				// Unlike the VAT setter, empty parts are kept: "" yields one empty unit, and
				// "St||VPE" yields three units with an empty one in the middle.
				foreach (string subValue in value.Split('|'))
				{
					this.PackagingUnits.Add(subValue);
				}
			}
		}

		public string DefaultPackagingUnit
		{
			get
			{
				// Split always returns at least one part, so the list is empty only when a caller
				// clears PackagingUnits directly.
				if (this.PackagingUnits.Count <= 0)
				{
					return "";
				}
				else
				{
					return this.PackagingUnits[0];
				}
			}
		}
				
		[NGObjectMappedProperty("writemarkup", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShop.DomainShop)]
		public bool WriteMarkup { get; set; }

		[NGObjectMappedProperty("showtotalweight", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShop.DomainShop)]
		public bool ShowTotalWeight { get; set; }

		[NGObjectMappedProperty("coupons", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShop.DomainShop)]
		public bool Coupons { get; set; }

		[NGObjectMappedProperty("showwizard", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShop.DomainShop)]
		public bool ShowWizard { get; set; }

		[NGObjectMappedProperty("showmemo", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShop.DomainShop)]
		public bool ShowMemo { get; set; }

		[NGObjectMappedProperty("trackviews", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShop.DomainShop)]
		public bool TrackViews { get; set; }

		[NGObjectMappedProperty("currency", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop)]
		public string Currency { get; set; }

		[NGObjectMappedProperty("currencycode", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop)]
		public string CurrencyCode { get; set; }

		[NGObjectMappedProperty("startorderid", NGProperty.PropertyTypes.TypeInt, Domain = NGSettingsShop.DomainShop)]
		public int StartOrderId { get; set; }

		[NGObjectMappedProperty("weightunit", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Localized = true)]
		public string WeightUnit { get; set; }

		[NGObjectMappedProperty("decimalpoint", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Localized = true)]
		public string DecimalPoint { get; set; }

		[NGObjectMappedProperty("thousandsseparator", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Localized = true)]
		public string ThousandsSeparator { get; set; }

		[NGObjectMappedProperty("prefernewcustomers", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShop.DomainShop)]
		public bool PreferNewCustomers { get; set; }

		[NGObjectMappedProperty("hideprices", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShop.DomainShop)]
		public bool HidePrices{ get; set; }

		[NGObjectMappedProperty("placeholderprice", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShop.DomainShop, Localized = true)]
		public string PlaceholderPrice { get; set; }

		/// <summary>
		/// The copy starts as a fully defaulted instance with its own nested collections before the
		/// inherited CloneTo runs on it.
		/// </summary>
		public override NGObjectMapped Clone()
		{
			NGSettingsShop other = new NGSettingsShop();
			this.CloneTo(other);
			return other;
		}
	}
}
