/*
 * Models one line item of a shop order: product texts, availability, quantity, prices, VAT rate
 * and flags, plus nested collections of downloads and configuration entries. Every scalar property
 * raises PropertyChanged only when its value changes, and the collections are observable, so bound
 * views can follow changes. ToXml and ParseXml write and read the same element layout, and Clear
 * defines the defaults that parsing starts from. CloneTo, Clone and IsEqual copy and compare
 * property by property, descending into the nested entries. The three price methods derive the
 * discounted total, the VAT share and the net or gross total from TotalPrice, VatRate and the shop
 * mode.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Xml;

namespace ZalvaRo
{
	public class NGShopOrderItem : INotifyPropertyChanged
	{
		internal const string NodeItem = "item";
		private const string NodeObjectUID = "objectuid";
		private const string NodeCaption = "caption";
		private const string NodeSummary = "summary";
		private const string NodeId = "id";
		private const string NodeAvailability = "availability";
		private const string NodeColor = "color";
		private const string NodeQuantity = "quantity";
		private const string NodeSinglePrice = "singleprice";
		private const string NodeRegularPrice = "regularprice";
		private const string NodeBasePrice = "baseprice";
		private const string NodeTotalPrice = "totalprice";
		private const string NodeThumbnail = "thumbnail";
		private const string NodeThumbnailFull = "thumbnailfull";
		private const string NodeProductPageUrl = "productpageurl";
		private const string NodeProductPageUrlFull = "productpageurlfull";
		private const string NodeVariantDescription = "variantdescription";
		private const string NodePackagingUnit = "packagingunit";
		private const string NodeIsSale = "issale";
		private const string NodeVatRate = "vatrate";
		private const string NodeDiscountable = "discountable";
		private const string NodeDownloads = "downloads"; 
		private const string NodeConfigs = "configs";
		private const string NodeIsService = "isservice";

		#region Propeties

		public event PropertyChangedEventHandler PropertyChanged;

		private string objectUID;

		public string ObjectUID
		{
			get { return objectUID; }
			set
			{
				if (objectUID != value)
				{
					objectUID = value;
					OnPropertyChanged("ObjectUID");
				}
			}
		}

		private string caption;

		public string Caption
		{
			get { return caption; }
			set
			{
				if(caption != value)
				{
					caption = value;
					OnPropertyChanged("Caption");
				}
			}
		}

		private string summary;

		public string Summary
		{
			get { return summary; }
			set
			{
				if(summary != value)
				{
					summary = value;
					OnPropertyChanged("Summary");
				}
			}
		}

		private string id;

		public string Id
		{
			get { return id; }
			set
			{
				if(id != value)
				{
					id = value;
					OnPropertyChanged("Id");
				}
			}
		}

		private string availability;

		public string Availability
		{
			get { return availability; }
			set
			{
				if(availability != value)
				{
					availability = value;
					OnPropertyChanged("Availability");
				}
			}
		}

		/// <summary>
		/// Coded availability kept alongside the display text in Availability. In XML it travels as
		/// the id attribute of the availability element, not as an element of its own.
		/// </summary>
		private NGProduct.Availabilities availabilityid;

		public NGProduct.Availabilities AvailabilityId
		{
			get { return availabilityid; }
			set
			{
				if(availabilityid != value)
				{
					availabilityid = value;
					OnPropertyChanged("AvailabilityId");
				}
			}
		}

		/// <summary>
		/// Serialized as the color attribute of the availability element, and Transparent by
		/// default.
		/// </summary>
		private Color availabilitycolor;

		public Color AvailabilityColor
		{
			get { return availabilitycolor; }
			set
			{
				if(availabilitycolor != value)
				{
					availabilitycolor = value;
					OnPropertyChanged("AvailabilityColor");
				}
			}
		}

		private string packagingunit;

		public string PackagingUnit
		{
			get { return packagingunit; }
			set
			{
				if(packagingunit != value)
				{
					packagingunit = value;
					OnPropertyChanged("PackagingUnit");
				}
			}
		}

		private int quantity;

		public int Quantity
		{
			get { return quantity; }
			set
			{
				if(quantity != value)
				{
					quantity = value;
					OnPropertyChanged("Quantity");
				}
			}
		}

		private double singlePrice;

		public double SinglePrice
		{
			get { return singlePrice; }
			set
			{
				if(singlePrice != value)
				{
					singlePrice = value;
					OnPropertyChanged("SinglePrice");
				}
			}
		}

		private double regularPrice;

		public double RegularPrice
		{
			get { return regularPrice; }
			set
			{
				if(regularPrice != value)
				{
					regularPrice = value;
					OnPropertyChanged("RegularPrice");
				}
			}
		}

		/// <summary>
		/// Kept as text, unlike the numeric prices, so it is written and read back verbatim without
		/// number parsing.
		/// </summary>
		private string basePrice;

		public string BasePrice
		{
			get { return basePrice; }
			set
			{
				if(basePrice != value)
				{
					basePrice = value;
					OnPropertyChanged("BasePrice");
				}
			}
		}

		/// <summary>
		/// Line total before any discount. GetTotalPrice applies the discount factor to it, and the
		/// VAT methods work from that result.
		/// </summary>
		private double totalPrice;

		public double TotalPrice
		{
			get { return totalPrice; }
			set
			{
				if(totalPrice != value)
				{
					totalPrice = value;
					OnPropertyChanged("TotalPrice");
				}
			}
		}

		private string thumbnail;

		public string Thumbnail
		{
			get { return thumbnail; }
			set
			{
				if(thumbnail != value)
				{
					thumbnail = value;
					OnPropertyChanged("Thumbnail");
				}
			}
		}

		private string thumbnailFull;

		public string ThumbnailFull
		{
			get { return thumbnailFull; }
			set
			{
				if(thumbnailFull != value)
				{
					thumbnailFull = value;
					OnPropertyChanged("ThumbnailFull");
				}
			}
		}

		private string productpageurl;

		public string ProductPageUrl
		{
			get { return productpageurl; }
			set
			{
				if(productpageurl != value)
				{
					productpageurl = value;
					OnPropertyChanged("ProductPageUrl");
				}
			}
		}

		private string productpageurlFull;

		public string ProductPageUrlFull
		{
			get { return productpageurlFull; }
			set
			{
				if(productpageurlFull != value)
				{
					productpageurlFull = value;
					OnPropertyChanged("ProductPageUrlFull");
				}
			}
		}


		private string variantdescription;

		public string VariantDescription
		{
			get { return variantdescription; }
			set
			{
				if(variantdescription != value)
				{
					variantdescription = value;
					OnPropertyChanged("VariantDescription");
				}
			}
		}

		private bool isSale;

		public bool IsSale
		{
			get { return isSale; }
			set
			{
				if(isSale != value)
				{
					isSale = value;
					OnPropertyChanged("IsSale");
				}
			}
		}

		private bool isService;

		public bool IsService
		{
			get { return isService; }
			set
			{
				if(isService != value)
				{
					isService = value;
					OnPropertyChanged("IsService");
				}
			}
		}

		private bool discountable;

		public bool Discountable
		{
			get { return discountable; }
			set
			{
				if(discountable != value)
				{
					discountable = value;
					OnPropertyChanged("Discountable");
				}
			}
		}

		/// <summary>
		/// A percentage rather than a fraction: the VAT methods divide by 100, so 19 stands for 19
		/// percent.
		/// </summary>
		private double vatRate;

		public double VatRate
		{
			get { return vatRate; }
			set
			{
				if(vatRate != value)
				{
					vatRate = value;
					OnPropertyChanged("VatRate");
				}
			}
		}

		/// <summary>
		/// Both collections are created only in the constructor. Clear, ParseXml and CloneTo empty
		/// and refill the same instances, so bindings to them stay attached.
		/// </summary>
		public ObservableCollection<NGShopOrderItemDownload> Downloads { get; private set;  }

		public ObservableCollection<NGShopOrderItemConfig> Configs { get; private set; }

		#endregion

		#region Construction
		private void OnPropertyChanged(string propertyName)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Stellt sicher, dass alle Felder auf ihrem Ausgangswert stehen.
		/// </summary>
		public void Clear()
		{
			// Each reset goes through the setters, so subscribers see a notification for every
			// field not already at its default.
			ObjectUID = "";
			Caption = "";
			Summary = "";
			Id = "";
			Availability = "";
			AvailabilityId = NGProduct.Availabilities.InStock;
			AvailabilityColor = Colors.Transparent;
			PackagingUnit = "";
			Quantity = 0;
			SinglePrice = 0;
			RegularPrice = 0;
			BasePrice = "";
			TotalPrice = 0;
			Thumbnail = "";
			ThumbnailFull = "";
			ProductPageUrl = "";
			ProductPageUrlFull = "";
			VariantDescription = "";
			IsSale = false;
			IsService = false;
			// Items start as discountable, so an item parsed without a discountable element still
			// takes the discount factor in GetTotalPrice.
			Discountable = true;
			VatRate = 0;
			// Both collections must already exist here, which the constructor ensures before it
			// calls Clear.
			Downloads.Clear();
			Configs.Clear();
		}

		/// <summary>
		/// Standard-Konstruktor. Stellt sicher, das alle Felder einen initialen Wert haben.
		/// </summary>
		public NGShopOrderItem()
		{
			// The collections are created before Clear runs, because Clear empties them and would
			// otherwise hit null references.
			Downloads = new ObservableCollection<NGShopOrderItemDownload>();
			Configs = new ObservableCollection<NGShopOrderItemConfig>();
			Clear();
		}
		#endregion

		#region Public methods
		public void ToXml(XmlElement parentNode)
		{
			XmlElement itemNode = NGRest.AddElement(parentNode, NodeItem);
			NGRest.AddElement(itemNode, NodeObjectUID, ObjectUID);
			NGRest.AddElement(itemNode, NodeCaption, Caption);
			NGRest.AddElement(itemNode, NodeSummary, Summary);
			NGRest.AddElement(itemNode, NodeId, Id);
			// The availability text becomes the element text, while its color and id go on as
			// attributes of that same element. An empty-string fallback is passed to the color
			// conversion.
			XmlElement xmlAvailability = NGRest.AddElement(itemNode, NodeAvailability, Availability);
			NGRest.AddAttribute(xmlAvailability, NodeColor, NGColor.ConvertRGBToWebColor(AvailabilityColor, ""));
			NGRest.AddAttribute(xmlAvailability, NodeId, NG.EnumToString(AvailabilityId));
			NGRest.AddElement(itemNode, NodePackagingUnit, PackagingUnit);
			NGRest.AddElement(itemNode, NodeQuantity, Quantity);
			NGRest.AddElement(itemNode, NodeSinglePrice, SinglePrice);
			NGRest.AddElement(itemNode, NodeRegularPrice, RegularPrice);
			NGRest.AddElement(itemNode, NodeBasePrice, BasePrice);
			NGRest.AddElement(itemNode, NodeTotalPrice, TotalPrice);
			NGRest.AddElement(itemNode, NodeThumbnail, Thumbnail);
			NGRest.AddElement(itemNode, NodeThumbnailFull, ThumbnailFull);
			NGRest.AddElement(itemNode, NodeProductPageUrl, ProductPageUrl);
			NGRest.AddElement(itemNode, NodeProductPageUrlFull, ProductPageUrlFull);
			NGRest.AddElement(itemNode, NodeVariantDescription, VariantDescription);
			NGRest.AddElement(itemNode, NodeIsSale, IsSale);
			NGRest.AddElement(itemNode, NodeIsService, IsService);
			NGRest.AddElement(itemNode, NodeDiscountable, Discountable);
			NGRest.AddElement(itemNode, NodeVatRate, VatRate);
			// The downloads and configs wrappers are written only when they have entries. ParseXml
			// treats an absent wrapper as an empty collection, because Clear has already run.
			if (Downloads.Count > 0)
			{
				XmlElement downloads = NGRest.AddElement(itemNode, NodeDownloads);
				foreach (var item in Downloads)
				{
					item.ToXml(downloads);
				}
			}
			if (Configs.Count > 0)
			{
				XmlElement configs = NGRest.AddElement(itemNode, NodeConfigs);
				foreach (var item in Configs)
				{
					item.ToXml(configs);
				}
			}
		}

		/// <summary>
		/// Liest das angegebene XML ein und parst es in die lokalen Variablen.
		/// </summary>
		public void ParseXml(XmlElement rootNode)
		{
			// Clearing first resets every field and empties both collections, so an element
			// missing from the input keeps its default rather than a value from earlier parsing.
			Clear();
			// Every child must be an element, because the loop casts each child node to
			// XmlElement. Unknown names are skipped and a repeated scalar element overwrites, so
			// the last one wins. Entries inside repeated downloads or configs wrappers are
			// appended instead.
			foreach (XmlElement childNode in rootNode.ChildNodes)
			{
				if(childNode.Name == NodeObjectUID)
					ObjectUID = childNode.InnerText;
				if(childNode.Name == NodeCaption)
					Caption = childNode.InnerText;
				if(childNode.Name == NodeSummary)
					Summary = childNode.InnerText;
				if(childNode.Name == NodeId)
					Id = childNode.InnerText;
				if (childNode.Name == NodeAvailability)
				{
					Availability = childNode.InnerText;
					// The id and color attributes are read only when present; otherwise the
					// defaults from Clear stay, InStock and Transparent.
					if (childNode.HasAttribute(NodeId))
						AvailabilityId = NG.StringToEnum(childNode.GetAttribute(NodeId), NGProduct.Availabilities.InStock);
					if (childNode.HasAttribute(NodeColor))
						AvailabilityColor = NGColor.ConvertWebColorToRGB(childNode.GetAttribute(NodeColor), Colors.Transparent);
				}
				if (childNode.Name == NodePackagingUnit)
					PackagingUnit = childNode.InnerText;
				if (childNode.Name == NodeQuantity)
					Quantity = NG.StringToInt(childNode.InnerText);
				if (childNode.Name == NodeSinglePrice)
					SinglePrice = NG.StringToFloat(childNode.InnerText);
				if (childNode.Name == NodeRegularPrice)
					RegularPrice = NG.StringToFloat(childNode.InnerText);
				if (childNode.Name == NodeBasePrice)
					BasePrice = childNode.InnerText;
				if (childNode.Name == NodeTotalPrice)
					TotalPrice = NG.StringToFloat(childNode.InnerText);
				if (childNode.Name == NodeThumbnail)
					Thumbnail = childNode.InnerText;
				if (childNode.Name == NodeThumbnailFull)
					ThumbnailFull = childNode.InnerText;
				if (childNode.Name == NodeProductPageUrl)
					ProductPageUrl = childNode.InnerText;
				if (childNode.Name == NodeProductPageUrlFull)
					ProductPageUrlFull = childNode.InnerText;
				if (childNode.Name == NodeVariantDescription)
					VariantDescription = childNode.InnerText;
				if (childNode.Name == NodeIsSale)
					IsSale = NG.StringToBool(childNode.InnerText);
				if (childNode.Name == NodeIsService)
					IsService = NG.StringToBool(childNode.InnerText);
				if (childNode.Name == NodeDiscountable)
					Discountable = NG.StringToBool(childNode.InnerText);
				if (childNode.Name == NodeVatRate)
					VatRate = NG.StringToFloat(childNode.InnerText);
				if (childNode.Name == NodeDownloads)
				{
					foreach (XmlElement dlNode in childNode.ChildNodes)
					{
						// Only children named download are parsed inside the wrapper. Each becomes
						// a new object that parses itself and is appended in document order.
						if (dlNode.Name == "download")
						{
							NGShopOrderItemDownload dl = new NGShopOrderItemDownload();
							dl.ParseXml(dlNode);
							Downloads.Add(dl);
						}
					}
				}
				if (childNode.Name == NodeConfigs)
				{
					foreach (XmlElement configNode in childNode.ChildNodes)
					{
						if (configNode.Name == "config")
						{
							NGShopOrderItemConfig config = new NGShopOrderItemConfig();
							config.ParseXml(configNode);
							Configs.Add(config);
						}
					}
				}
			}
		}


		public void CloneTo(NGShopOrderItem other)
		{
			// Scalars are copied through the target's setters, so the target raises
			// PropertyChanged only for values that differ.
			other.ObjectUID = ObjectUID;
			other.Caption = Caption;
			other.Summary = Summary;
			other.Id = Id;
			other.Availability = Availability;
			other.AvailabilityColor = AvailabilityColor;
			other.AvailabilityId = AvailabilityId;
			other.PackagingUnit = PackagingUnit;
			other.Quantity = Quantity;
			other.SinglePrice = SinglePrice;
			other.RegularPrice = RegularPrice;
			other.BasePrice = BasePrice;
			other.TotalPrice = TotalPrice;
			other.Thumbnail = Thumbnail;
			other.ThumbnailFull = ThumbnailFull;
			other.ProductPageUrl = ProductPageUrl;
			other.ProductPageUrlFull = ProductPageUrlFull;
			other.VariantDescription = VariantDescription;
			other.IsSale = IsSale;
			other.IsService = IsService;
			other.Discountable = Discountable;
			other.VatRate = VatRate;
			// The target's collections are emptied first, so entries are replaced rather than
			// appended to. They are refilled with each entry's Clone() in the same order, which
			// matters because IsEqual compares entries by position.
			other.Downloads.Clear();
			foreach (var item in Downloads)
			{
				other.Downloads.Add(item.Clone());
			}
			other.Configs.Clear();
			foreach (var item in Configs)
			{
				other.Configs.Add(item.Clone());
			}

		}

		/// <summary>
		/// Prüft, ob das Objekt gleich mit einem anderen Objekt ist (Vergleich auf Property Basis)
		/// </summary>
		/// <param name="other">Das andere Objekt mit der Instanz verglichen werden soll.</param>
		/// <returns>true, wenn das Objekt genauso ist wie die aktuelle Instanz, ansonsten false.</returns>
		public bool IsEqual(NGShopOrderItem other)
		{
			if(other == null)
				return false;
			if(other.ObjectUID != this.ObjectUID)
				return false;
			if(other.Caption != this.Caption)
				return false;
			if(other.Summary != this.Summary)
				return false;
			if(other.Id != this.Id)
				return false;
			if(other.Availability != this.Availability)
				return false;
			if(other.AvailabilityColor != this.AvailabilityColor)
				return false;
			if(other.AvailabilityId != this.AvailabilityId)
				return false;
			if(other.PackagingUnit != this.PackagingUnit)
				return false;
			if(other.Quantity != this.Quantity)
				return false;
			// Prices are doubles compared exactly, so values that differ only by rounding count as
			// unequal.
			if(other.SinglePrice != this.SinglePrice)
				return false;
			if(other.RegularPrice != this.RegularPrice)
				return false;
			if(other.BasePrice != this.BasePrice)
				return false;
			if(other.TotalPrice != this.TotalPrice)
				return false;
			if(other.Thumbnail != this.Thumbnail)
				return false;
			if(other.ThumbnailFull != this.ThumbnailFull)
				return false;
			if(other.ProductPageUrl != this.ProductPageUrl)
				return false;
			if(other.ProductPageUrlFull != this.ProductPageUrlFull)
				return false;
			if(other.VariantDescription != this.VariantDescription)
				return false;
			if(other.IsSale != this.IsSale)
				return false;
			if(other.IsService != this.IsService)
				return false;
			if(other.Discountable != this.Discountable)
				return false;
			if(other.VatRate != this.VatRate)
				return false;
			// The collections must match in length and then pairwise by index, so the same entries
			// in a different order make the items unequal.
			if(other.Downloads.Count != this.Downloads.Count)
				return false;
			for(int i = 0; i < other.Downloads.Count; i++)
			{
				if(!other.Downloads[i].IsEqual(Downloads[i]))
					return false;
			}
			if(other.Configs.Count != this.Configs.Count)
				return false;
			for(int i = 0; i < other.Configs.Count; i++)
			{
				if(!other.Configs[i].IsEqual(Configs[i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// The new instance starts from the constructor's defaults and empty collections, and
		/// CloneTo then overwrites every property and refills both collections.
		/// </summary>
		public NGShopOrderItem Clone()
		{
			NGShopOrderItem newInstance = new NGShopOrderItem();
			CloneTo(newInstance);
			return newInstance;
		}

		/// <summary>
		/// Returns the net or the gross total price of a NGShopOrderItem object
		/// </summary>
		/// <param name="discountFactor">the factor applied to discountable items</param>
		/// <param name="shopMode">the shop mode that decides whether prices include VAT</param>
		public double GetNetOrGrossTotalPrice(double discountFactor, NGSettingsShop.ShopModes shopMode)
		{
			// B2C totals are treated as including VAT, so subtracting it yields the net amount.
			// B2B totals are treated as net, so adding it yields the gross amount. With TotalPrice
			// 119, factor 1 and VatRate 19, B2C gives 119 - 19 = 100. With TotalPrice 100 in B2B,
			// the result is 100 + 19 = 119. Any other mode returns the discounted total unchanged.
			switch(shopMode)
			{
				case NGSettingsShop.ShopModes.B2C:
					return GetTotalPrice(discountFactor) - GetVatAmount(discountFactor, shopMode);
				case NGSettingsShop.ShopModes.B2B:
					return GetTotalPrice(discountFactor) + GetVatAmount(discountFactor, shopMode);
			}
			return GetTotalPrice(discountFactor);
		}

		/// <summary>
		/// Returns the vat amount of the total value of a NGShopOrderItem object
		/// </summary>
		/// <param name="discountFactor">the factor applied to discountable items</param>
		/// <param name="shopMode">the shop mode that decides whether prices include VAT</param>
		public double GetVatAmount(double discountFactor, NGSettingsShop.ShopModes shopMode)
		{
			switch(shopMode)
			{
				case NGSettingsShop.ShopModes.B2C:
					// The VAT contained in a gross total is total / (100 + rate) times rate, so
					// 119 / 119 times 19 = 19.
					return GetTotalPrice(discountFactor) / (100 + VatRate) * VatRate;
				case NGSettingsShop.ShopModes.B2B:
					// On a net total the VAT is added on top, so 100 times 19 / 100 = 19.
					return GetTotalPrice(discountFactor) * VatRate / 100;
			}
			// Modes other than B2C and B2B get no VAT share.
			return 0;
		}

		/// <summary>
		/// Returns the total Price of a NGShopOrderItem object
		/// </summary>
		/// <param name="discountFactor">the factor applied to discountable items</param>
		public double GetTotalPrice(double discountFactor)
		{

			// The discount factor is applied only to discountable items. TotalPrice 50 with factor
			// 0.9 gives 45, while a non-discountable item stays at 50.
			if (Discountable)
			{
				return (TotalPrice * discountFactor);
			}
			else
			{
				return TotalPrice;
			}
		}

		#endregion
	}
}
