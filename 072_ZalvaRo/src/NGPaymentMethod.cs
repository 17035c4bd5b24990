/*
 * Holds the settings of one payment method, raising PropertyChanged whenever a property actually
 * changes, and maps every setting to a paymentmethod XML element. The parameterless constructor
 * sets defaults and creates the plugin settings object; both parsing constructors chain to it
 * first, so ParseXml can rely on PluginSettings existing and replaces each default with a read
 * value or its fallback. ToXml writes the settings back, ToString gives that element as
 * unformatted text, and Clone and CloneTo copy every setting, including the plugin settings, into
 * another instance.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace ZalvaRo
{
	public class NGPaymentMethod : INotifyPropertyChanged
	{
		/// <summary>
		/// Tells whether Price and Discount are read as fixed amounts or as percentages; PriceType
		/// starts as Amount and DiscountType as Percent.
		/// </summary>
		public	enum	AmountTypes		{	Amount, Percent	}
		/// <summary>
		/// Used for the virtual, physical and service position settings, each of which starts at
		/// May and falls back to May when parsing.
		/// </summary>
		public	enum	PositionRules	{	Yes, May, No	}

		/// <summary>
		/// Created in the parameterless constructor and refilled or cleared in place by ParseXml,
		/// not replaced there, so references taken before parsing stay valid.
		/// </summary>
		public	NGPaymentPluginSettings	PluginSettings	{	get; set;	}

		private	const	string			NodePaymentMethod			= "paymentmethod";
		private	const	string			NodeCaption					= "caption";
		private	const	string			NodeObjectUID				= "objectuid";
		private	const	string			NodeSummary					= "summary";
		private	const	string			NodeFreePayment				= "freepayment";
		private	const	string			NodePrice					= "price";
		private	const	string			NodeVatRate					= "vatrate";
		private	const	string			NodeDiscount				= "discount";
		private	const	string			NodePriceType				= "pricetype";
		private	const	string			NodeDiscountType			= "discounttype";
		private	const	string			NodeProbibitedCountries		= "prohibitedcountries";
		private	const	string			NodeProhibitedShippingMethods = "prohibitedshippingmethods";
		private	const	string			NodeMinTotal				= "mintotal";
		private	const	string			NodeMaxTotal				= "maxtotal";
		private	const	string			NodePluginName				= "pluginname";
		private	const	string			NodeActive					= "active";
		private	const	string			NodeLogo					= "logo";
		private	const	string			NodeVirtualPositions		= "virtualpositions";
		private	const	string			NodePhysicalPositions		= "physicalpositions";
		private	const	string			NodeServicePositions		= "servicepositions";
		private	const	string			NodeMinRating				= "minrating";

		/// <summary>
		/// Plain auto-property, so changing it raises no event, unlike the properties below.
		/// </summary>
		public	string					ObjectUID					{	get; set;	}

		private string					caption;
		/// <summary>
		/// Like every setter below, it stores and notifies only when the value differs, so
		/// assigning the same value raises no event.
		/// </summary>
		public string					Caption						{ get { return caption; }							set { if (caption != value) { caption = value; OnPropertyChanged("Caption"); } } }

		private string					summary;
		public string					Summary						{ get { return summary; }							set { if (summary != value) { summary = value; OnPropertyChanged("Summary"); } } }

		private	double					freePayment;
		public double					FreePayment					{ get { return freePayment; }						set { if (freePayment != value) { freePayment = value; OnPropertyChanged("FreePayment"); } } }

		private double					price;
		public double					Price						{ get { return price; }								set { if (price != value) { price = value; OnPropertyChanged("Price"); } } }

		private double					vatRate;
		public double					VatRate						{ get { return vatRate; }							set { if (vatRate != value) { vatRate = value; OnPropertyChanged("VatRate"); } } }

		private AmountTypes				priceType;
		public AmountTypes				PriceType					{ get { return priceType; }							set { if (priceType != value) { priceType = value; OnPropertyChanged("PriceType"); } } }

		private double					discount;
		public double					Discount					{ get { return discount; }							set { if (discount != value) { discount = value; OnPropertyChanged("Discount"); } } }

		private	int						minRating;
		public	int						MinRating					{ get { return minRating; }							set { if (minRating != value) { minRating = value; OnPropertyChanged("MinRating"); } } }

		private AmountTypes				discountType;
		public AmountTypes				DiscountType				{ get { return discountType; }						set { if (discountType != value) { discountType = value; OnPropertyChanged("DiscountType"); } } }

		private string					probibitedCountries;
		public string					ProhibitedCountries			{ get { return probibitedCountries; }				set { if (probibitedCountries != value) { probibitedCountries = value; OnPropertyChanged("ProhibitedCountries"); } } }

		private string					prohibitedShippingMethods;
		public string					ProhibitedShippingMethods	{ get { return prohibitedShippingMethods; }			set { if (prohibitedShippingMethods != value) { prohibitedShippingMethods = value; OnPropertyChanged("ProhibitedShippingMethods"); } } }

		private double					minTotal;
		public double					MinTotal					{ get { return minTotal; }							set { if (minTotal != value) { minTotal = value; OnPropertyChanged("MinTotal"); } } }

		private double					maxTotal;
		public double					MaxTotal					{ get { return maxTotal; }							set { if (maxTotal != value) { maxTotal = value; OnPropertyChanged("MaxTotal"); } } }

		private string					pluginName;
		public string					PluginName					{ get { return pluginName; }						set { if (pluginName != value) { pluginName = value; OnPropertyChanged("PluginName"); } } }

		private bool					active;
		public bool						Active						{ get { return active; }							set { if (active != value) { active = value; OnPropertyChanged("Active"); } } }

		private PositionRules			virtualPositions;
		public PositionRules				VirtualPositions				{ get { return virtualPositions; }					set { if (virtualPositions != value) { virtualPositions = value; OnPropertyChanged("VirtualPositions"); } } }

		private PositionRules			physicalPositions;
		public PositionRules				PhysicalPositions				{ get { return physicalPositions; }					set { if (physicalPositions != value) { physicalPositions = value; OnPropertyChanged("PhysicalPositions"); } } }

		private PositionRules			servicePositions;
		public PositionRules				ServicePositions				{ get { return servicePositions; }					set { if (servicePositions != value) { servicePositions = value; OnPropertyChanged("ServicePositions"); } } }

		private string					logo;
		public string					Logo						{ get { return logo; }								set { if (logo != value) { logo = value; OnPropertyChanged("Logo"); } } }

		public NGPaymentMethod()
		{
			// A fresh local id prefixed with "w"; the parsing constructors overwrite it through
			// ParseXml.
			this.ObjectUID = "w" + NG.CreateLocalUIDShort();
			this.caption = "";
			this.summary = "";
			this.price = 0;
			this.vatRate = 0;
			this.priceType = AmountTypes.Amount;
			this.discount = 0;
			this.minRating = 0;
			this.discountType = AmountTypes.Percent;
			this.freePayment = 0;
			this.probibitedCountries = "";
			this.prohibitedShippingMethods = "";
			this.minTotal = 0;
			this.maxTotal = 0;
			this.pluginName = "";
			// A new method starts active; ParseXml keeps this default when the active element is
			// missing.
			this.active = true;
			this.physicalPositions = PositionRules.May;
			this.virtualPositions = PositionRules.May;
			this.servicePositions = PositionRules.May;
			this.logo = "";
			this.PluginSettings = new NGPaymentPluginSettings();
		}

		public NGPaymentMethod(string xmlString)
			: 
			this()
		{
			// Runs after the default constructor, so missing elements still get ParseXml's
			// fallbacks; text that is not well-formed XML makes XElement.Parse throw.
			this.ParseString(xmlString);
		}

		public NGPaymentMethod(XElement node)
			:
			this()
		{
			this.ParseXml(node);
		}

		private void ParseString(string xmlString)
		{
			this.ParseXml(XElement.Parse(xmlString));
		}

		public override string ToString()
		{
			return this.ToXml().ToString(SaveOptions.DisableFormatting);
		}

		private void ParseXml(XElement element)
		{
			// The id comes from an attribute, while every other setting comes from a child
			// element; a missing attribute leaves an empty id rather than the generated one.
			this.ObjectUID = element.Attribute(NodeObjectUID)	!= null	? element.Attribute(NodeObjectUID).Value			: "";
			this.Caption				= element.Element(NodeCaption)	!= null	? element.Element(NodeCaption).Value	: "";
			this.Summary					= element.Element(NodeSummary)	!= null	? element.Element(NodeSummary).Value	: "";
			// Numeric settings fall back to 0 when their element is missing.
			this.FreePayment			= element.Element(NodeFreePayment)			!= null	? NG.StringToFloat(element.Element(NodeFreePayment).Value)	:	0;
			this.Price					= element.Element(NodePrice)				!= null	? NG.StringToFloat(element.Element(NodePrice).Value)	:	0;
			this.VatRate				= element.Element(NodeVatRate)				!= null	? NG.StringToFloat(element.Element(NodeVatRate).Value)	:	0;
			// A missing element gives 0, which is Amount, the first enum member; a present value
			// is parsed with Amount as the fallback argument.
			this.PriceType				= (AmountTypes)( element.Element(NodePriceType)				!= null	? NG.StringToEnum<AmountTypes>(element.Element(NodePriceType).Value, AmountTypes.Amount)	:	0);
			this.Discount				= element.Element(NodeDiscount)				!= null	? NG.StringToFloat(element.Element(NodeDiscount).Value)	:	0;
			this.MinRating			= element.Element(NodeMinRating)			!= null	? NG.StringToInt(element.Element(NodeMinRating).Value)	:	0;
			// Unlike PriceType, both the missing case and the fallback argument are spelled out as
			// Percent.
			this.DiscountType			= (AmountTypes)(element.Element(NodeDiscountType)			!= null	? NG.StringToEnum<AmountTypes>(element.Element(NodeDiscountType).Value, AmountTypes.Percent)	:	AmountTypes.Percent);
			this.ProhibitedCountries	= element.Element(NodeProbibitedCountries)	!= null	? element.Element(NodeProbibitedCountries).Value		:	"";
			this.ProhibitedShippingMethods	= element.Element(NodeProhibitedShippingMethods)	!= null	? element.Element(NodeProhibitedShippingMethods).Value		:	"";
			this.MinTotal				= element.Element(NodeMinTotal)				!= null	? NG.StringToFloat(element.Element(NodeMinTotal).Value)	:	0;
			this.MaxTotal				= element.Element(NodeMaxTotal)				!= null ? NG.StringToFloat(element.Element(NodeMaxTotal).Value)	:	0;
			// The only boolean setting; it defaults to true when absent.
			this.Active					= element.Element(NodeActive)				!= null	? NG.StringToBool(element.Element(NodeActive).Value)	:	true;
			this.VirtualPositions				= (PositionRules)(element.Element(NodeVirtualPositions)			!= null	? NG.StringToEnum<PositionRules>(element.Element(NodeVirtualPositions).Value, PositionRules.May)	:	PositionRules.May);
			this.PhysicalPositions				= (PositionRules)(element.Element(NodePhysicalPositions)			!= null	? NG.StringToEnum<PositionRules>(element.Element(NodePhysicalPositions).Value, PositionRules.May)	:	PositionRules.May);
			this.ServicePositions				= (PositionRules)(element.Element(NodeServicePositions)			!= null	? NG.StringToEnum<PositionRules>(element.Element(NodeServicePositions).Value, PositionRules.May)	:	PositionRules.May);
			this.Logo					= element.Element(NodeLogo)				!= null ? element.Element(NodeLogo).Value	: "";
			this.PluginName				= element.Element(NodePluginName) != null ? element.Element(NodePluginName).Value	: "";
			// Without a pluginsettings element the existing settings are cleared, so nothing left
			// from the constructor or an earlier parse survives.
			if (element.Element("pluginsettings") != null)
				this.PluginSettings.ParseXml(element.Element("pluginsettings"));
			else
				this.PluginSettings.Clear();
			
		}


		public	XElement ToXml()
		{
			XElement result = new XElement(NodePaymentMethod);
			// Written as an attribute, matching how ParseXml reads it back.
			result.Add(new XAttribute(NodeObjectUID, this.ObjectUID));
			// Plugin settings are appended right after the id attribute, before the plain
			// settings.
			result.Add(this.PluginSettings.ToXml());
			result.Add(new XElement(NodeCaption, this.Caption));
			result.Add(new XElement(NodeSummary, this.Summary));
			result.Add(new XElement(NodeFreePayment,  NG.FloatToString(this.FreePayment)));
			result.Add(new XElement(NodePrice,  NG.FloatToString(this.Price)));
			result.Add(new XElement(NodeVatRate,  NG.FloatToString(this.VatRate)));
			result.Add(new XElement(NodePriceType, NG.EnumToString(this.PriceType)));
			result.Add(new XElement(NodeDiscount,  NG.FloatToString(this.Discount)));
			result.Add(new XElement(NodeMinRating, NG.IntToString(this.MinRating)));
			result.Add(new XElement(NodeDiscountType, NG.EnumToString(this.discountType)));
			result.Add(new XElement(NodeProbibitedCountries, this.ProhibitedCountries));
			result.Add(new XElement(NodeProhibitedShippingMethods, this.ProhibitedShippingMethods));
			result.Add(new XElement(NodeMinTotal,  NG.FloatToString(this.MinTotal)));
			result.Add(new XElement(NodeMaxTotal,  NG.FloatToString(this.MaxTotal)));	
			result.Add(new XElement(NodeActive,  NG.BoolToString(this.Active)));
			result.Add(new XElement(NodeVirtualPositions,  NG.EnumToString(this.VirtualPositions)));
			result.Add(new XElement(NodePhysicalPositions,  NG.EnumToString(this.PhysicalPositions)));
			result.Add(new XElement(NodeServicePositions,  NG.EnumToString(this.ServicePositions)));
			result.Add(new XElement(NodeLogo, this.Logo));
			result.Add(new XElement(NodePluginName, this.PluginName));
			return result;
		}

		/// <summary>
		/// Copies through the target's setters, so the target raises PropertyChanged for each value
		/// that differs; ObjectUID is copied too, so source and target carry the same id.
		/// </summary>
		internal	void	CloneTo(NGPaymentMethod other)
		{
			other.ObjectUID = this.ObjectUID;
			other.Caption = this.Caption;
			other.Summary = this.Summary;
			other.FreePayment = this.FreePayment;
			other.Price = this.Price;
			other.PriceType = this.PriceType;
			other.VatRate = this.VatRate;
			other.Discount = this.Discount;
			other.DiscountType = this.DiscountType;
			other.MinRating = this.MinRating;
			other.ProhibitedCountries = this.ProhibitedCountries;
			other.ProhibitedShippingMethods = this.ProhibitedShippingMethods;
			other.MinTotal = this.MinTotal;
			other.MaxTotal = this.MaxTotal;
			other.Active = this.Active;
			other.VirtualPositions = this.VirtualPositions;
			other.PhysicalPositions = this.PhysicalPositions;
			other.ServicePositions = this.ServicePositions;
			other.Logo = this.Logo;
			other.PluginName = this.PluginName;
			// Copies into the target's existing plugin settings object instead of sharing this
			// one.
			this.PluginSettings.CloneTo(other.PluginSettings);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// The event is null when nobody has subscribed, so the check avoids invoking it then.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}


		public	NGPaymentMethod	Clone()
		{
			// The id generated here is overwritten by CloneTo, so the clone keeps this method's
			// ObjectUID.
			NGPaymentMethod	result	=	new NGPaymentMethod();
			this.CloneTo(result);
			return result;
		}
	}
}
