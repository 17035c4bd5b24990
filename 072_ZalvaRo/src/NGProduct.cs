/*
 * Models a shop product as a mapped object whose values are exposed as properties in the "product"
 * domain, several of them marked Localized. Most typed properties raise PropertyChanged only when
 * the assigned value differs from the current one. Enums, NGAmount, NGBasePrice, bulk prices and
 * downloads carry the mapping attribute on a companion Verbose string property, which converts to
 * and from the typed member. The constructor gives every field an initial value, and Clone builds
 * a fresh product that the base CloneTo then fills.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
    [NGObjectMappedAttribute(ObjectClassProduct)]
	public class NGProduct : NGObjectNamedSummaryPicture
	{
		#region Public constants .................................................

		public const string DomainProduct = "product";
		public const string ObjectClassProduct = "NGProduct";

		#endregion

		#region Private members ..................................................

		/// <summary>
		/// Backing fields: each typed property below reads and writes one of these, and the
		/// constructor sets all of them before any property is used.
		/// </summary>
		double price;
		NGAmount salePrice;
		DateTime saleStart;
		DateTime saleEnd;
		double vatRate;

		string packagingUnit;
		string id;
		double weight;
		int minQuantity;
		int maxQuantity;
		string prohibitedShippingMethods;
		string prohibitedCountries;
		bool active;

		DateTime activeStart;
		DateTime activeEnd;

		Availabilities availability;
		StockModes stockMode;
		bool orderOutOfStock;

		bool discountable;

		NGBasePrice basePrice;
		string productPageUID;
		bool isService;
		string keywords;
        string description;
        string bouquetItems;

        #endregion

        #region Public types ........................................................

        public enum Availabilities { InStock, Backordered, OutOfStock }
		public enum StockModes { None, Backordered, OutOfStock }

		#endregion

		#region Public constructor ..................................................

		public NGProduct() :
			base()
		{
			price = 0;
			// Sale price starts as NGAmount.Keep and base price as NGBasePrice.Undefined rather
			// than as null. Both are read back through ToString in their Verbose getters.
			salePrice = NGAmount.Keep;
			saleStart = DateTime.MinValue;
			saleEnd = DateTime.MinValue;
			packagingUnit = "";
			weight = 0;
			vatRate = 0;
			minQuantity = 0;
			maxQuantity = 0;
			id = "";
			prohibitedShippingMethods = "";
			prohibitedCountries = "";
			basePrice = NGBasePrice.Undefined;
			// BulkPrices, AdvancedProperties and Downloads are created here once and have private
			// setters. Every later change, including parsing in their Verbose setters, therefore
			// works on these same instances.
			BulkPrices = new NGBulkPrices();
			active = true;
			activeStart = DateTime.MinValue;
			activeEnd = DateTime.MinValue;
			availability = Availabilities.InStock;
			discountable = true;
			productPageUID = "";
			AdvancedProperties = new Dictionary<string, string>();
			stockMode = StockModes.None;
			// A new product allows ordering when out of stock and is active. Both active dates and
			// both sale dates start at DateTime.MinValue.
			orderOutOfStock = true;
			isService = false;
			keywords = "";
            description = "";
            Downloads = new NGProductDownloads();
            bouquetItems = "";
		}

		#endregion

		#region Mapped Properties ..................................................

        /// <summary>
        /// Mapped form of Downloads as a localized list of text entries. The getter serializes
        /// through ToStringList, and the setter parses into the existing Downloads object instead
        /// of replacing it.
        /// </summary>
        [NGObjectMappedProperty("downloads", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Domain = DomainProduct, Localized = true)]
        public List<string> DownloadsVerbose
        {
            get
            {
                return Downloads.ToStringList();
            }
            set
            {
                Downloads.ParseStringList(value);
            }
        }

        public NGProductDownloads Downloads { get; private set; }

        [NGObjectMappedProperty("orderoutofstock", NGProperty.PropertyTypes.TypeBool, Domain = DomainProduct)]
		public bool OrderOutOfStock
		{
			get { return orderOutOfStock; }
			set
			{
				if (orderOutOfStock != value)
				{
					orderOutOfStock = value;
					OnPropertyChanged("OrderOutOfStock");
				}

			}
		}

		[NGObjectMappedProperty("isservice", NGProperty.PropertyTypes.TypeBool, Domain = DomainProduct)]
		public bool IsService
		{
			get { return isService; }
			set
			{
				if (isService != value)
				{
					isService = value;
					OnPropertyChanged("IsService");
				}

			}
		}

		/// <summary>
		/// Editing dictionary entries raises no event; InvalidateAdvancedProperties is the method
		/// that raises PropertyChanged for this property.
		/// </summary>
		[NGObjectMappedProperty("advancedproperties", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = DomainProduct, Localized = true)]
		public Dictionary<string, string> AdvancedProperties { get; private set; }

		[NGObjectMappedProperty("availability", NGProperty.PropertyTypes.TypeString, Domain = DomainProduct)]
		public string AvailabilityVerbose
		{
			get { return NG.EnumToString(Availability); }
			// Text is converted with NG.StringToEnum, passing InStock as the default value. The
			// assignment goes through Availability, so an actual change raises
			// PropertyChanged("Availability").
			set { Availability = NG.StringToEnum<Availabilities>(value, Availabilities.InStock); }
		}

		public Availabilities Availability
		{
			get { return availability; }
			set
			{
				if (availability != value)
				{
					availability = value;
					OnPropertyChanged("Availability");
				}
			}
		}

		[NGObjectMappedProperty("stockmode", NGProperty.PropertyTypes.TypeString, Domain = DomainProduct)]
		public string StockModeVerbose
		{
			get { return NG.EnumToString(StockMode); }
			// Same pattern as AvailabilityVerbose, with None as the default value passed to
			// StringToEnum.
			set { StockMode = NG.StringToEnum<StockModes>(value, StockModes.None); }
		}

		public StockModes StockMode
		{
			get { return stockMode; }
			set
			{
				if (stockMode != value)
				{
					stockMode = value;
					OnPropertyChanged("StockMode");
				}
			}
		}

		[NGObjectMappedProperty("baseprice", NGProperty.PropertyTypes.TypeText, Domain = DomainProduct)]
		public string BasePriceVerbose
		{
			get
			{
				// Text form of the base price, produced by NGBasePrice.ToString and rebuilt by the
				// NGBasePrice string constructor on set.
				return basePrice.ToString();
			}

			set
			{
				basePrice = new NGBasePrice(value);
			}
		}

        public NGBasePrice BasePrice
        {
            get { return basePrice; }

            set
            {
                // Compared with Equals rather than !=, so the change test uses NGBasePrice's own
                // equality.
                if (!basePrice.Equals(value))
                {
                    basePrice = value;
                    OnPropertyChanged("BasePrice");
                }
            }
        }

        [NGObjectMappedProperty("bulkprices", NGProperty.PropertyTypes.TypeText, Domain = DomainProduct)]
        public string BulkPricesVerbose
        {
            get
            {
                return BulkPrices.ToString();
            }

            set
            {
                // Parses into the existing BulkPrices object; the property itself never points at
                // a new instance.
                BulkPrices.ParseString(value);
            }
        }

        public NGBulkPrices BulkPrices { get; private set; }

		[NGObjectMappedProperty("keywords", NGProperty.PropertyTypes.TypeText, Domain = DomainProduct, Localized = true)]
		public string Keywords
		{
			get { return keywords; }
			set
			{
				if (keywords != value)
				{
					keywords = value;
					OnPropertyChanged("Keywords");
				}
			}
		}

		[NGObjectMappedProperty("description", NGProperty.PropertyTypes.TypeText, Domain = DomainProduct, Localized = true)]
		public string Description
		{
			get { return description; }
			set
			{
				if (description != value)
				{
					description = value;
					OnPropertyChanged("Description");
				}
			}
		}


		/// <summary>
		/// Mapped with the UID property type and starts as an empty string.
		/// </summary>
		[NGObjectMappedProperty("productpageuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainProduct)]
		public string ProductPageUID
		{
			get { return productPageUID; }
			set
			{
				if (productPageUID != value)
				{
					productPageUID = value;
					OnPropertyChanged("ProductPageUID");
				}
			}
		}

		/// <summary>
		/// Mapped as TypeFloat but held as a double. The change test is exact double equality, so
		/// 1.0 and 1.0000001 count as different and raise PropertyChanged.
		/// </summary>
		[NGObjectMappedProperty("price", NGProperty.PropertyTypes.TypeFloat, Domain = DomainProduct)]
		public double Price
		{
			get { return price; }
			set
			{
				if (price != value)
				{
					price = value;
					OnPropertyChanged("Price");
				}
			}
		}

		/// <summary>
		/// Not mapped itself: mapping goes through SalePriceVerbose, and the change test here uses
		/// NGAmount.Equals.
		/// </summary>
		public NGAmount SalePrice
		{
			get { return salePrice; }
			set
			{
				if (!salePrice.Equals(value))
				{
					salePrice = value;
					OnPropertyChanged("SalePrice");
				}
			}
		}

		[NGObjectMappedProperty("saleprice", NGProperty.PropertyTypes.TypeString, Domain = DomainProduct)]
		public string SalePriceVerbose
		{
			get
			{
				return salePrice.ToString();
			}

			set
			{
				salePrice = new NGAmount(value);
			}
		}

		/// <summary>
		/// ActiveStart and ActiveEnd start at DateTime.MinValue and are mapped as date-time values.
		/// Nothing in this class compares them with the current time.
		/// </summary>
		[NGObjectMappedProperty("activestart", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainProduct)]
		public DateTime ActiveStart
		{
			get { return activeStart; }
			set
			{
				if (activeStart != value)
				{
					activeStart = value;
					OnPropertyChanged("ActiveStart");
				}
			}
		}

		[NGObjectMappedProperty("activeend", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainProduct)]
		public DateTime ActiveEnd
		{
			get { return activeEnd; }
			set
			{
				if (activeEnd != value)
				{
					activeEnd = value;
					OnPropertyChanged("ActiveEnd");
				}
			}
		}

		[NGObjectMappedProperty("active", NGProperty.PropertyTypes.TypeBool, Domain = DomainProduct)]
		public bool Active
		{
			get { return active; }
			set
			{
				if (active != value)
				{
					active = value;
					OnPropertyChanged("Active");
				}
			}
		}

		[NGObjectMappedProperty("discountable", NGProperty.PropertyTypes.TypeBool, Domain = DomainProduct)]
		public bool Discountable
		{
			get { return discountable; }
			set
			{
				if (discountable != value)
				{
					discountable = value;
					OnPropertyChanged("Discountable");
				}
			}
		}

		/// <summary>
		/// This class stores SaleStart and SaleEnd independently of SalePrice and checks neither
		/// their order nor the price.
		/// </summary>
		[NGObjectMappedProperty("salestart", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainProduct)]
		public DateTime SaleStart
		{
			get { return saleStart; }
			set
			{
				if (saleStart != value)
				{
					saleStart = value;
					OnPropertyChanged("SaleStart");
				}
			}
		}

		[NGObjectMappedProperty("saleend", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainProduct)]
		public DateTime SaleEnd
		{
			get { return saleEnd; }
			set
			{
				if (saleEnd != value)
				{
					saleEnd = value;
					OnPropertyChanged("SaleEnd");
				}
			}
		}

		[NGObjectMappedProperty("id", NGProperty.PropertyTypes.TypeString, Domain = DomainProduct)]
		public string Id
		{
			get { return id; }
			set
			{
				if (id != value)
				{
					id = value;
					OnPropertyChanged("Id");
				}
			}
		}

		/// <summary>
		/// Held as free text; this class does no splitting or validation of the listed methods.
		/// </summary>
		[NGObjectMappedProperty("prohibitedshippingmethods", NGProperty.PropertyTypes.TypeText, Domain = DomainProduct)]
		public string ProhibitedShippingMethods
		{
			get { return prohibitedShippingMethods; }
			set
			{
				if (prohibitedShippingMethods != value)
				{
					prohibitedShippingMethods = value;
					OnPropertyChanged("ProhibitedShippingMethods");
				}
			}
		}

		[NGObjectMappedProperty("prohibitedcountries", NGProperty.PropertyTypes.TypeText, Domain = DomainProduct)]
		public string ProhibitedCountries
		{
			get { return prohibitedCountries; }
			set
			{
				if (prohibitedCountries != value)
				{
					prohibitedCountries = value;
					OnPropertyChanged("ProhibitedCountries");
				}
			}
		}

		[NGObjectMappedProperty("packagingunit", NGProperty.PropertyTypes.TypeString, Domain = DomainProduct, Localized = true)]
		public string PackagingUnit
		{
			get { return packagingUnit; }
			set
			{
				if (packagingUnit != value)
				{
					packagingUnit = value;
					OnPropertyChanged("PackagingUnit");
				}
			}
		}

		[NGObjectMappedProperty("vatrate", NGProperty.PropertyTypes.TypeFloat, Domain = DomainProduct)]
		public double VatRate
		{
			get { return vatRate; }
			set
			{
				if (vatRate != value)
				{
					vatRate = value;
					OnPropertyChanged("VatRate");
				}
			}
		}

		[NGObjectMappedProperty("weight", NGProperty.PropertyTypes.TypeFloat, Domain = DomainProduct)]
		public double Weight
		{
			get { return weight; }
			set
			{
				if (weight != value)
				{
					weight = value;
					OnPropertyChanged("Weight");
				}
			}
		}

		/// <summary>
		/// MinQuantity and MaxQuantity both start at 0 and are stored without any check that the
		/// minimum stays at or below the maximum.
		/// </summary>
		[NGObjectMappedProperty("minquantity", NGProperty.PropertyTypes.TypeInt, Domain = DomainProduct)]
		public int MinQuantity
		{
			get { return minQuantity; }
			set
			{
				if (minQuantity != value)
				{
					minQuantity = value;
					OnPropertyChanged("MinQuantity");
				}
			}
		}

		[NGObjectMappedProperty("maxquantity", NGProperty.PropertyTypes.TypeInt, Domain = DomainProduct)]
		public int MaxQuantity
		{
			get { return maxQuantity; }
			set
			{
				if (maxQuantity != value)
				{
					maxQuantity = value;
					OnPropertyChanged("MaxQuantity");
				}
			}
		}

        /// <summary>
        /// Free text mapped as TypeText; this class does not interpret its format.
        /// </summary>
        [NGObjectMappedProperty("bouquetitems", NGProperty.PropertyTypes.TypeText, Domain = DomainProduct)]
        public string BouquetItems
        {
            get { return bouquetItems; }
            set
            {
                if (bouquetItems != value)
                {
                    bouquetItems = value;
                    OnPropertyChanged("BouquetItems");
                }
            }
        }

        #endregion

        #region Public methods ...........................................................

        /// <summary>
        /// The new product starts with constructor defaults, including its own BulkPrices,
        /// Downloads and AdvancedProperties instances, before the base CloneTo copies values onto
        /// it.
        /// </summary>
        public override NGObjectMapped Clone()
		{
			NGProduct clone = new NGProduct();
			CloneTo(clone);
			return clone;
		}

		/// <summary>
		/// Raises PropertyChanged("AdvancedProperties") on demand, because changes to the
		/// dictionary's entries raise nothing by themselves.
		/// </summary>
		public void InvalidateAdvancedProperties()
		{
			OnPropertyChanged("AdvancedProperties");

		}
		#endregion
	}
}
