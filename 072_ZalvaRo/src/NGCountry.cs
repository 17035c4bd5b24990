/*
 * Holds one country record (ISO codes, a caption and VAT flags) and converts it to and from an XML
 * element. The element's text is the caption and its attributes carry the rest. The XElement
 * constructor first runs the default constructor, which sets empty strings, false flags and a
 * fresh rule set. ParseXml then overwrites those values from the attributes, and ToXml writes the
 * same attribute names back. Property setters raise PropertyChanged only when the value actually
 * changes.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace ZalvaRo
{
	public class NGCountry : INotifyPropertyChanged
	{
		/// <summary>
		/// The only name in this class visible outside it (internal); ToXml uses it as the element
		/// name, while the attribute names below stay private.
		/// </summary>
		internal const string NodeCountry = "country";
		private const string NodeIso2 = "iso2";
		private const string NodeIso3 = "iso3";
		private const string NodeIsoNum = "isonum";
		private const string NodeVatRateVirtual = "vatratevirtual";
		private const string NodeVatRules = "vatrules";
		private const string NodeVatRulesPhysical = "vatrulesphysical";
		private const string NodeVatRulesVirtual = "vatrulesvirtual";
		private const string NodeVatRulesService = "vatrulesservice";

		private string caption;
		private string iso2;
		private string iso3;
		private string isoNum;
		/// <summary>
		/// Null means no rate is set; the default constructor leaves it null.
		/// </summary>
		private double? vatRateVirtual;
		private bool vatRulesPhysical;
		private bool vatRulesVirtual;
		private bool vatRulesService;

		public event PropertyChangedEventHandler PropertyChanged;

		public string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				// String inequality compares contents, so assigning an equal string raises no
				// event.
				if (this.caption != value)
				{
					this.caption = value;
					this.OnPropertyChanged("Caption");
				}
			}
		}

		public string Iso2
		{
			get
			{
				return this.iso2;
			}
			set
			{
				if (this.iso2 != value)
				{
					this.iso2 = value;
					this.OnPropertyChanged("Iso2");
				}
			}
		}

		public string Iso3
		{
			get
			{
				return this.iso3;
			}
			set
			{
				if (this.iso3 != value)
				{
					this.iso3 = value;
					this.OnPropertyChanged("Iso3");
				}
			}
		}

		public string IsoNum
		{
			get
			{
				return this.isoNum;
			}
			set
			{
				if (this.isoNum != value)
				{
					this.isoNum = value;
					this.OnPropertyChanged("IsoNum");
				}
			}
		}

		public double? VatRateVirtual
		{
			get
			{
				return this.vatRateVirtual;
			}
			set
			{
				// Lifted comparison on double?: null against null counts as equal, while null
				// against a number counts as a change and raises the event.
				if (this.vatRateVirtual != value)
				{
					this.vatRateVirtual = value;
					this.OnPropertyChanged("VatRateVirtual");
				}
			}
		}

		/// <summary>
		/// Created once by the default constructor and never replaced; ParseXml refills or clears
		/// this same instance.
		/// </summary>
		public NGCountryVatRules VatRules
		{
			get;
			private set;
		}

		public bool VatRulesPhysical
		{
			get
			{
				return this.vatRulesPhysical;
			}
			set
			{
				if (this.vatRulesPhysical != value)
				{
					this.vatRulesPhysical = value;
					this.OnPropertyChanged("VatRulesPhysical");
				}
			}
		}

		public bool VatRulesVirtual
		{
			get
			{
				return this.vatRulesVirtual;
			}
			set
			{
				if (this.vatRulesVirtual != value)
				{
					this.vatRulesVirtual = value;
					this.OnPropertyChanged("VatRulesVirtual");
				}
			}
		}

		public bool VatRulesService
		{
			get
			{
				return this.vatRulesService;
			}
			set
			{
				if (this.vatRulesService != value)
				{
					this.vatRulesService = value;
					this.OnPropertyChanged("VatRulesService");
				}
			}
		}

		/// <summary>
		/// Strings start empty rather than null because ToXml passes them to XAttribute, which does
		/// not accept a null value.
		/// </summary>
		public NGCountry()
		{
			this.iso2 = "";
			this.iso3 = "";
			this.isoNum = "";
			this.caption = "";
			this.vatRateVirtual = null;
			this.VatRules = new NGCountryVatRules();
			this.vatRulesPhysical = false;
			this.vatRulesService = false;
			this.vatRulesVirtual = false;
		}

		/// <summary>
		/// Chains to the default constructor so that VatRules already exists before ParseXml calls
		/// ParseString or Clear on it.
		/// </summary>
		public NGCountry(XElement element)
			: this()
		{
			this.ParseXml(element);
		}

		private void ParseXml(XElement element)
		{
			// XElement.Value concatenates all text inside the element, so the caption is the
			// element's text content.
			this.Caption = element.Value;
			this.Iso2 = element.Attribute(NodeIso2) != null ? element.Attribute(NodeIso2).Value : "";
			this.Iso3 = element.Attribute(NodeIso3) != null ? element.Attribute(NodeIso3).Value : "";
			// Unlike the lines above, the IsoNum value and the three flags are assigned to fields,
			// so no PropertyChanged is raised for them; each missing attribute yields "" or false.
			this.isoNum = element.Attribute(NodeIsoNum) != null ? element.Attribute(NodeIsoNum).Value : "";
			this.vatRulesPhysical = element.Attribute(NodeVatRulesPhysical) != null ? NG.StringToBool(element.Attribute(NodeVatRulesPhysical).Value) : false;
			this.vatRulesVirtual = element.Attribute(NodeVatRulesVirtual) != null ? NG.StringToBool(element.Attribute(NodeVatRulesVirtual).Value) : false;
			this.vatRulesService = element.Attribute(NodeVatRulesService) != null ? NG.StringToBool(element.Attribute(NodeVatRulesService).Value) : false;

			// A missing attribute clears the rules, which matches ToXml: it omits the attribute
			// when the rule set is empty, so an empty set round-trips.
			if (element.Attribute(NodeVatRules) != null)
			{
				this.VatRules.ParseString(element.Attribute(NodeVatRules).Value);
			}
			else
			{
				this.VatRules.Clear();
			}
		}

		private void OnPropertyChanged(string propertyName)
		{
			// The event field is null when no handler is attached, so it is checked before
			// raising.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		internal XElement ToXml()
		{
			XElement nodeCountry = new XElement(NodeCountry, this.Caption);

			nodeCountry.Add(new XAttribute(NodeIso2, this.Iso2));
			nodeCountry.Add(new XAttribute(NodeIso3, this.Iso3));
			nodeCountry.Add(new XAttribute(NodeIsoNum, this.IsoNum));
			// XAttribute writes a bool as lowercase "true" or "false".
			nodeCountry.Add(new XAttribute(NodeVatRulesPhysical, this.VatRulesPhysical));
			nodeCountry.Add(new XAttribute(NodeVatRulesVirtual, this.VatRulesVirtual));
			nodeCountry.Add(new XAttribute(NodeVatRulesService, this.VatRulesService));
			if (this.VatRules.Count > 0)
			{
				nodeCountry.Add(new XAttribute(NodeVatRules, this.VatRules.ToString()));
			}

			return nodeCountry;
		}
	}
}
