/*
 * Holds one shop order as bindable state. Scalar properties raise PropertyChanged when their value
 * changes, while the customer, address, shipping, payment and coupon parts and the item,
 * custom-field and VAT lists live in owned sub-objects and observable collections. ToXml and
 * ParseXml map the order to and from an "order" element, and the document, string and file methods
 * are thin wrappers around those two. Recalc derives quantity, totals and per-rate VAT from the
 * items, shipping and payment, using a discount factor taken from the discountable items. IsEqual
 * and CloneTo walk the same fields and sub-objects in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalvaRo
{
	public class NGShopOrder: INotifyPropertyChanged
	{
		/// <summary>
		/// Root element name: ParseXml rejects any root with another name, and ToXmlDocument
		/// creates its root with it.
		/// </summary>
		internal const string NodeOrder = "order";
		private const string NodeObjectUID = "objectuid";
		private const string NodeChangeUID = "changeuid";
		private const string NodeState = "state";
		private const string NodeOrderDate = "orderdate";
		private const string NodeItems = "items";
		private const string NodeShopMode = "shopmode";
		private const string NodeCurrency = "currency";
		private const string NodeItemsTotal = "itemstotal";
		private const string NodeItemsTotalNetOrGross = "itemstotalnetorgross";
		private const string NodeTotal = "total";
		private const string NodeTotalNetOrGross = "totalnetorgross";
		private const string NodeDiscount = "discount";
		private const string NodeTotalQuantity = "totalquantity";
		private const string NodeTotalWeight = "totalweight";
		private const string NodeShippingPrice = "shippingprice";
		private const string NodePaymentPrice = "paymentprice";
		private const string NodeVatRates = "vatrates";
		private const string NodeCustomerUid = "customer_uid";
		private const string NodeEmail = "email";
		private const string NodeShippingName = "shippingname";
		private const string NodeCustomFields = "customfields";
		private const string NodeCustomField = "customfield";
		private const string NodeId = "id";
		private const string NodeBillId = "bill_id";
		private const string NodeBillDate = "bill_date";

		private string objectUID;
		private string changeUID;
		private NGOrderState.OrderStates state;
		private DateTime orderDate;
		private int totalQuantity;
		private double totalWeight;
		private double discount;
		private NGSettingsShop.ShopModes shopmode;
		private string currency;
		private double itemsTotal;
		private double itemsTotalNetOrGross;
		private double total;
		private double totalNetOrGross;
		private int id;
		private int billId;
		private DateTime billDate;
		/// <summary>
		/// Backing field for Coupon, which unlike the other parts has a public setter and can be
		/// replaced as a whole object.
		/// </summary>
		private NGShopOrderCoupon coupon;



		/// <summary>
		/// These parts are created once in the constructor and have private setters, so Clear and
		/// ParseXml reset them in place and references held by bindings keep tracking this order.
		/// </summary>
		public NGShopOrderCustomer Customer { get; private set; }
		public NGShopOrderShippingAddress ShippingAddress { get; private set; }
		public NGShopOrderShipping Shipping { get; private set; }
		public NGShopOrderPayment Payment { get; private set; }
		public ObservableCollection<NGShopOrderItem> Items { get; private set; }
		public ObservableCollection<NGShopOrderCustomField> CustomFields { get; private set; }
		public ObservableCollection<NGShopOrderVatRateTotal> VatRates { get; private set; }


		/// <summary>
		/// Clear, IsEqual and CloneTo call methods on this object directly, so they need it to be
		/// non-null.
		/// </summary>
		public NGShopOrderCoupon Coupon
        {
			get { return this.coupon; }
			set
            {
                if (this.coupon != value)
                {
					this.coupon = value;
					OnPropertyChanged("Coupon");
                }
            }
        }

		/// <summary>
		/// Each setter fires PropertyChanged only when the new value differs, so assigning the
		/// current value, as Clear does on a fresh order, notifies no one.
		/// </summary>
		public string ObjectUID
		{
			get { return this.objectUID; }
			set
			{
				if (this.objectUID != value)
				{
					this.objectUID = value;
					OnPropertyChanged("ObjectUID");
				}
			}
		}

		public string ChangeUID
		{
			get { return this.changeUID; }
			set
			{
				if (this.changeUID != value)
				{
					this.changeUID = value;
					OnPropertyChanged("ChangeUID");
				}
			}
		}

		public int Id
		{
			get { return this.id; }
			set
			{
				if (this.id != value)
				{
					this.id = value;
					OnPropertyChanged("Id");
				}
			}
		}

		public DateTime OrderDate
		{
			get { return this.orderDate; }
			set
			{
				if (this.orderDate != value)
				{
					this.orderDate = value;
					OnPropertyChanged("OrderDate");
				}
			}
		}

		public int BillId
		{
			get { return this.billId; }
			set
			{
				if (this.billId != value)
				{
					this.billId = value;
					OnPropertyChanged("BillId");
				}
			}
		}

		public DateTime BillDate
		{
			get { return this.billDate; }
			set
			{
				if (this.billDate != value)
				{
					this.billDate = value;
					OnPropertyChanged("BillDate");
				}
			}
		}

		public NGOrderState.OrderStates State
		{
			get { return this.state; }
			set
			{
				if (this.state != value)
				{
					this.state = value;
					OnPropertyChanged("State");
				}
			}
		}

		public int TotalQuantity
		{
			get { return this.totalQuantity; }
			set
			{
				if (this.totalQuantity != value)
				{
					this.totalQuantity = value;
					OnPropertyChanged("TotalQuantity");
				}
			}
		}

		public double TotalWeight
		{
			get { return this.totalWeight; }
			set
			{
				if (this.totalWeight != value)
				{
					this.totalWeight = value;
					OnPropertyChanged("TotalWeight");
				}
			}
		}

		public double Discount
		{
			get { return this.discount; }
			set
			{
				if (this.discount != value)
				{
					this.discount = value;
					OnPropertyChanged("Discount");
				}
			}
		}

		public NGSettingsShop.ShopModes Shopmode
		{
			get { return this.shopmode; }
			set
			{
				if (this.shopmode != value)
				{
					this.shopmode = value;
					OnPropertyChanged("Shopmode");
				}
			}
		}

		public string Currency
		{
			get { return this.currency; }
			set
			{
				if (this.currency != value)
				{
					this.currency = value;
					OnPropertyChanged("Currency");
				}
			}
		}

		public double ItemsTotal
		{
			get { return this.itemsTotal; }
			set
			{
				if (this.itemsTotal != value)
				{
					this.itemsTotal = value;
					OnPropertyChanged("ItemsTotal");
				}
			}
		}

		public double ItemsTotalNetOrGross
		{
			get { return this.itemsTotalNetOrGross; }
			set
			{
				if (this.itemsTotalNetOrGross != value)
				{
					this.itemsTotalNetOrGross = value;
					OnPropertyChanged("ItemsTotalNetOrGross");
				}
			}
		}

		public double Total
		{
			get { return this.total; }
			set
			{
				if (this.total != value)
				{
					this.total = value;
					OnPropertyChanged("Total");
				}
			}
		}

		public double TotalNetOrGross
		{
			get { return this.totalNetOrGross; }
			set
			{
				if (this.totalNetOrGross != value)
				{
					this.totalNetOrGross = value;
					OnPropertyChanged("TotalNetOrGross");
				}
			}
		}

		/// <summary>
		/// Computed on every read by scanning each config of each item, and it stops at the first
		/// config whose Filename is not empty; no change notification is raised for it.
		/// </summary>
		public bool ContainsUploads
        {
			get
            {
				foreach (NGShopOrderItem item in this.Items)
                {
					foreach (NGShopOrderItemConfig itemConfig in item.Configs)
                    {
						if (itemConfig.Filename != "") return true;
                    }
                }
                return false;
            }
        }


		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}


		/// <summary>
		/// Scalars go back to their defaults: State New, Shopmode B2C, empty strings, zero numbers
		/// and DateTime.MinValue dates. The parts and collections are emptied in place rather than
		/// replaced. A BillId of 0 and a BillDate of MinValue act as "no bill", which ToXml relies
		/// on.
		/// </summary>
		public void Clear()
        {
			ObjectUID = "";
			ChangeUID = "";
			Id = 0;
			BillId = 0;
			State = NGOrderState.OrderStates.New;
			TotalQuantity = 0;
			TotalWeight = 0;
			Discount = 0;
			Shopmode = NGSettingsShop.ShopModes.B2C;
			Currency = "";
			ItemsTotal = 0;
			ItemsTotalNetOrGross = 0;
			Total = 0;
			TotalNetOrGross = 0;
			OrderDate = DateTime.MinValue;
			BillDate = DateTime.MinValue;
			this.Coupon.Clear();
			this.Customer.Clear();
			this.ShippingAddress.Clear();
			this.CustomFields.Clear();
			this.VatRates.Clear();
			this.Shipping.Clear();
			this.Payment.Clear();
			this.Items.Clear();
		}


		/// <summary>
		/// Every part must exist before Clear runs, because Clear calls Clear on each of them.
		/// </summary>
		public NGShopOrder()
		{
			this.Customer = new NGShopOrderCustomer();
			this.ShippingAddress = new NGShopOrderShippingAddress();
			this.Items = new ObservableCollection<NGShopOrderItem>();
			this.CustomFields = new ObservableCollection<NGShopOrderCustomField>();
			this.VatRates = new ObservableCollection<NGShopOrderVatRateTotal>();
			this.Shipping = new NGShopOrderShipping();
			this.Payment = new NGShopOrderPayment();
			this.Coupon = new NGShopOrderCoupon();

			Clear();
		}


		/// <summary>
		/// Writes objectuid, changeuid and state as attributes and the scalars as child elements.
		/// Each part then appends its own XML. Lists are wrapped in container elements, and the
		/// coupon is written last when present.
		/// </summary>
		public void ToXml(XmlElement nodeShopOrder)
		{
			NGRest.AddAttribute(nodeShopOrder, NodeObjectUID, ObjectUID);
			NGRest.AddAttribute(nodeShopOrder, NodeChangeUID, ChangeUID);
			NGRest.AddAttribute(nodeShopOrder, NodeState, NG.EnumToString(State));
			NGRest.AddElement(nodeShopOrder, NodeId, Id);
			NGRest.AddElement(nodeShopOrder, NodeOrderDate, OrderDate);
			NGRest.AddElement(nodeShopOrder, NodeTotalQuantity, TotalQuantity);
			NGRest.AddElement(nodeShopOrder, NodeTotalWeight, TotalWeight);
			NGRest.AddElement(nodeShopOrder, NodeDiscount, Discount);
			NGRest.AddElement(nodeShopOrder, NodeShopMode, NG.EnumToString(Shopmode));
			NGRest.AddElement(nodeShopOrder, NodeCurrency, Currency);
			NGRest.AddElement(nodeShopOrder, NodeItemsTotal, ItemsTotal);
			NGRest.AddElement(nodeShopOrder, NodeItemsTotalNetOrGross, ItemsTotalNetOrGross);
			NGRest.AddElement(nodeShopOrder, NodeTotal, Total);
			NGRest.AddElement(nodeShopOrder, NodeTotalNetOrGross, TotalNetOrGross);
			// These are the values Clear sets, so an unbilled order writes neither element, and
			// parsing it back leaves both at their defaults.
			if (BillId != 0) NGRest.AddElement(nodeShopOrder, NodeBillId, BillId);
			if (BillDate != DateTime.MinValue) NGRest.AddElement(nodeShopOrder, NodeBillDate, BillDate);

			Customer.ToXml(nodeShopOrder);
			ShippingAddress.ToXml(nodeShopOrder);
			Shipping.ToXml(nodeShopOrder);
			Payment.ToXml(nodeShopOrder);

			// An empty list writes no wrapper element, and ParseXml reads a missing wrapper as an
			// empty list because Clear has already emptied it.
			if (Items.Count > 0)
			{
				var nodeItems = NGRest.AddElement(nodeShopOrder, NodeItems);
				foreach (var item in Items) item.ToXml(nodeItems);
			}

			if (CustomFields.Count > 0)
			{
				var nodeCustomFields = NGRest.AddElement(nodeShopOrder, NodeCustomFields);
				foreach (var customField in CustomFields) customField.ToXml(nodeCustomFields);
			}
				
			if (VatRates.Count > 0)
			{
				var nodeVatRates = NGRest.AddElement(nodeShopOrder, NodeVatRates);
				foreach (var vatRate in VatRates) vatRate.ToXml(nodeVatRates);
			}

			if (Coupon != null)
            {
				Coupon.ToXml(nodeShopOrder);
            }
		}


		/// <summary>
		/// Throws before touching any state when the root is not "order", then clears, so a field
		/// missing from the XML ends up at its default rather than keeping an earlier value.
		/// </summary>
		public void ParseXml(XmlElement rootNode)
		{
			if (rootNode.Name != NodeOrder) throw new Exception("Document is not a RALTAVIK Pro order.");
			Clear();
		
			if (rootNode.HasAttribute(NodeObjectUID)) ObjectUID = rootNode.GetAttribute(NodeObjectUID);
			if (rootNode.HasAttribute(NodeChangeUID)) ChangeUID = rootNode.GetAttribute(NodeChangeUID);
			// Unk is passed as the fallback for state text that does not map to an enum value;
			// shop mode below falls back to B2C in the same way.
			if (rootNode.HasAttribute(NodeState)) State = NG.StringToEnum(rootNode.GetAttribute(NodeState), NGOrderState.OrderStates.Unk);

			// Each child is cast to XmlElement, so the children must all be elements. Every name
			// test runs independently, which means element order does not matter and unknown names
			// are ignored. A repeated scalar element overwrites the earlier value.
			foreach (XmlElement node in rootNode.ChildNodes)
			{
				if (node.Name == NodeTotalQuantity) TotalQuantity = NG.StringToInt(node.InnerText);
				if (node.Name == NodeTotalWeight) TotalWeight = NG.StringToFloat(node.InnerText);
				if (node.Name == NodeOrderDate) OrderDate = NG.StringToDateTime(node.InnerText);
				if (node.Name == NodeBillDate) BillDate = NG.StringToDateTime(node.InnerText);
				if (node.Name == NodeId) Id = NG.StringToInt(node.InnerText);
				if (node.Name == NodeBillId) BillId = NG.StringToInt(node.InnerText);
				if (node.Name == NodeDiscount) Discount = NG.StringToFloat(node.InnerText);
				if (node.Name == NodeShopMode) Shopmode = NG.StringToEnum(node.InnerText, NGSettingsShop.ShopModes.B2C);
				if (node.Name == NodeCurrency) Currency = node.InnerText;
				if (node.Name == NodeItemsTotal) ItemsTotal = NG.StringToFloat(node.InnerText);
				if (node.Name == NodeItemsTotalNetOrGross) ItemsTotalNetOrGross = NG.StringToFloat(node.InnerText);
				if (node.Name == NodeTotal) Total = NG.StringToFloat(node.InnerText);
				if (node.Name == NodeTotalNetOrGross) TotalNetOrGross = NG.StringToFloat(node.InnerText);

				// These parts parse into the existing instances that Clear has just reset.
				if (node.Name == "customer") Customer.ParseXml(node);
				if (node.Name == "shippingaddress") ShippingAddress.ParseXml(node);
				if (node.Name == "shipping") Shipping.ParseXml(node);
				if (node.Name == "payment") Payment.ParseXml(node);

				// Only children named "item" are read. Each one becomes a new NGShopOrderItem
				// appended to Items, so a second items wrapper adds to the list instead of
				// replacing it.
				if (node.Name == NodeItems)
                {
					foreach (XmlElement item in node.ChildNodes)
					{
						if (item.Name == "item")
                        {
							NGShopOrderItem orderItem = new NGShopOrderItem();
							orderItem.ParseXml(item);
							Items.Add(orderItem);
                        }
					}
                }

				// The coupon is replaced by a new instance rather than parsed in place, which
				// fires PropertyChanged for Coupon. A reference taken before parsing still points
				// at the old, cleared coupon. If there is no coupon element, the existing coupon
				// stays, already cleared.
				if (node.Name == "coupon")
				{
					Coupon = new NGShopOrderCoupon();
					Coupon.ParseXml(node);
				}

				if (node.Name == NodeCustomFields)
				{
					foreach (XmlElement child in node.ChildNodes)
					{
						if (child.Name == NodeCustomField)
						{
							var newCustomField = new NGShopOrderCustomField();
							newCustomField.ParseXml(child);
							CustomFields.Add(newCustomField);
						}
					}
				}

				if (node.Name == NodeVatRates)
				{
					foreach (XmlElement vatRateNode in node.ChildNodes)
					{
						if (vatRateNode.Name == "vatrate")
						{
							var newOrderItemVatRate = new NGShopOrderVatRateTotal();
							newOrderItemVatRate.ParseXml(vatRateNode);
							VatRates.Add(newOrderItemVatRate);
						}
					}
				}
			}
		}


		/// <summary>
		/// Builds a fresh document whose only content is the "order" root filled by ToXml; no XML
		/// declaration is added.
		/// </summary>
		public XmlDocument ToXmlDocument()
		{
			XmlDocument document = new XmlDocument();
			XmlElement nodeShopOrder = document.CreateElement(NodeOrder);
			document.AppendChild(nodeShopOrder);

			ToXml(nodeShopOrder);

			return document;
		}


		/// <summary>
		/// Renders the same XML as ToXmlDocument as one string, which ParseString can read back.
		/// </summary>
		public override string ToString()
		{
			using (StringWriter sw = new StringWriter())
			{
				using (XmlTextWriter writer = new XmlTextWriter(sw))
				{
					ToXmlDocument().WriteTo(writer);
					return sw.ToString();
				}
			}
		}


		public void ParseXmlDocument(XmlDocument document)
		{
			ParseXml(document.DocumentElement);
		}


		/// <summary>
		/// LoadXml throws on malformed text before ParseXml runs, so a bad string leaves the order
		/// unchanged.
		/// </summary>
		public void ParseString(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			ParseXmlDocument(document);
		}


		/// <summary>
		/// Serializes a fresh document built from the current state to the given path.
		/// </summary>
		public void Save(string filename)
		{
			ToXmlDocument().Save(filename);
		}


		/// <summary>
		/// If the file cannot be read or parsed, document.Load throws before any field is cleared.
		/// </summary>
		public void Load(string filename)
		{
			XmlDocument document = new XmlDocument();
			document.Load(filename);
			ParseXmlDocument(document);
		}


		/// <summary>
		/// Compares field by field and returns false at the first mismatch, and other must not be
		/// null. Doubles and dates are compared exactly. The lists are compared by position, so the
		/// same VAT rates in a different order count as unequal.
		/// </summary>
		public bool IsEqual(NGShopOrder other)
		{
			if (other.ObjectUID != ObjectUID) return false;
			if (other.ChangeUID != ChangeUID) return false;
			if (other.State != State) return false;
			if (other.TotalQuantity != TotalQuantity) return false;
			if (other.TotalWeight != TotalWeight) return false;
			if (other.Discount != Discount) return false;
			if (other.Shopmode != Shopmode) return false;
			if (other.Currency != Currency) return false;
			if (other.ItemsTotal != ItemsTotal) return false;
			if (other.ItemsTotalNetOrGross != ItemsTotalNetOrGross) return false;
			if (other.Total != Total) return false;
			if (other.TotalNetOrGross != TotalNetOrGross) return false;
			if (!other.OrderDate.Equals(OrderDate)) return false;
			if (!other.BillDate.Equals(BillDate)) return false;
			if (!other.Id.Equals(Id)) return false;
			if (!other.BillId.Equals(BillId)) return false;

			if (!other.Customer.IsEqual(Customer)) return false;
			if (!other.ShippingAddress.IsEqual(ShippingAddress)) return false;
			if (!other.Shipping.IsEqual(Shipping)) return false;
			if (!other.Payment.IsEqual(Payment)) return false;

			if (!other.Coupon.IsEqual(Coupon)) return false;

			if (other.VatRates.Count != VatRates.Count) return false;
			for (int i = 0; i < other.VatRates.Count; i++)
			{
				if (!other.VatRates[i].IsEqual(VatRates[i])) return false;
			}

			if (other.CustomFields.Count != CustomFields.Count) return false;
			for (int i = 0; i < other.CustomFields.Count; i++)
			{
				if (!other.CustomFields[i].IsEqual(CustomFields[i])) return false;
			}

			if (other.Items.Count != Items.Count) return false;
			for (int i = 0; i < Items.Count; i++)
			{
				if (!other.Items[i].IsEqual(Items[i])) return false;
			}

			return true;
		}


		/// <summary>
		/// Scalars are copied through the setters, so other raises PropertyChanged for each value
		/// that changes. Parts are copied into other's existing instances. Each list is cleared and
		/// refilled with clones, so the two orders share no list elements.
		/// </summary>
		public void CloneTo(NGShopOrder other)
		{
			other.ObjectUID = ObjectUID;
			other.ChangeUID = ChangeUID;
			other.State = State;
			other.TotalQuantity = TotalQuantity;
			other.TotalWeight = TotalWeight;
			other.Discount = Discount;
			other.Shopmode = Shopmode;
			other.Currency = Currency;
			other.ItemsTotal = ItemsTotal;
			other.ItemsTotalNetOrGross = ItemsTotalNetOrGross;
			other.Total = Total;
			other.TotalNetOrGross = TotalNetOrGross;
			other.OrderDate = OrderDate;
			other.BillDate = BillDate;
			other.Id = Id;
			other.BillId = BillId;

			Customer.CloneTo(other.Customer);
			ShippingAddress.CloneTo(other.ShippingAddress);
			Shipping.CloneTo(other.Shipping);
			Payment.CloneTo(other.Payment);
			Coupon.CloneTo(other.Coupon);

			other.CustomFields.Clear();
			foreach (var item in CustomFields) other.CustomFields.Add(item.Clone());

			other.VatRates.Clear();
			foreach (var item in VatRates) other.VatRates.Add(item.Clone());

			other.Items.Clear();
			foreach (var item in Items) other.Items.Add(item.Clone());
		}


		/// <summary>
		/// Starts from a cleared order and copies every field into it through CloneTo.
		/// </summary>
		public NGShopOrder Clone()
		{
			var order = new NGShopOrder();
			this.CloneTo(order);
			return order;
		}


		/// <summary>
		/// Caps Discount at the total of the discountable items as a side effect, then returns the
		/// share of price left after the discount. For example, with discountable items of 80 and
		/// Discount 20 the factor is 1 - 20/80 = 0.75. A Discount of 100 is capped to 80, giving 0.
		/// With no discountable items, any positive Discount is cut to 0 and the factor is 1.
		/// </summary>
		private double GetDiscountFactor()
        {
			var itemsTotal = GetItemsTotal(onlyDiscountable: true);
			if (Discount > itemsTotal) Discount = itemsTotal;
			if (itemsTotal == 0) return 1;
			return 1 - Discount / itemsTotal;
        }


		/// <summary>
		/// With default arguments this sums every item at full price. With onlyDiscountable set,
		/// items not flagged Discountable are skipped. How discountFactor is applied is left to
		/// each item's GetTotalPrice.
		/// </summary>
		private double GetItemsTotal(double discountFactor = 1, bool onlyDiscountable = false)
        {
			double total = 0;
			foreach (var item in Items)
			{
				if (item.Discountable || !onlyDiscountable)
				{
					total += item.GetTotalPrice(discountFactor);
				}
			}
			return total;
        }


		/// <summary>
		/// The discount factor is computed first because it may lower Discount, and every later
		/// total depends on it. Each total is rounded to two decimals. Total adds the already
		/// rounded ItemsTotal to the raw payment and shipping prices and rounds again, for example
		/// 60 + 2.5 + 4.9 = 67.4. TotalWeight is not recomputed here.
		/// </summary>
		public void Recalc()
        {
			var discountFactor = GetDiscountFactor();

			TotalQuantity = GetTotalQuantity();
			ItemsTotal = Math.Round(GetItemsTotal(discountFactor), 2);
            ItemsTotalNetOrGross = Math.Round(GetItemsNetOrGross(discountFactor), 2);
			Total = Math.Round(ItemsTotal + Payment.Price + Shipping.Price, 2);
			TotalNetOrGross = Math.Round(ItemsTotalNetOrGross + Payment.GetNetOrGrossPrice(Shopmode) + Shipping.GetNetOrGrossPrice(Shopmode), 2);

			// VAT totals are rebuilt from scratch each time. Each rate's amount is summed
			// unrounded and rounded only once at the end.
			VatRates.Clear();
			foreach (var vatRate in GetVatRates(discountFactor, Shopmode))
			{
				VatRates.Add(new NGShopOrderVatRateTotal() { Rate = vatRate.Rate, Amount = Math.Round(vatRate.Amount, 2) });
			}
		}


		/// <summary>
		/// Items always contribute, while shipping and payment are counted only when their price is
		/// above zero. Sort relies on the ordering defined by NGShopOrderVatRateTotal.
		/// </summary>
		private List<NGShopOrderVatRateTotal> GetVatRates(double discountFactor, NGSettingsShop.ShopModes shopMode)
        {
			List<NGShopOrderVatRateTotal> totals = new List<NGShopOrderVatRateTotal>();
			
			foreach (var item in Items)
            {
				AddVatRate(totals, item.VatRate, item.GetVatAmount(discountFactor, Shopmode));	
            }

			if (Shipping.Price > 0)
			{
				AddVatRate(totals, Shipping.VatRate, Shipping.GetVatAmount(Shopmode));
			}

			if (Payment.Price > 0)
			{
				AddVatRate(totals, Payment.VatRate, Payment.GetVatAmount(Shopmode));
			}

			totals.Sort();
			return totals;
        }


		/// <summary>
		/// Zero rates and zero amounts are dropped, so no empty entries appear. Amounts with
		/// exactly equal rates are merged, for example two items at rate 19 with 3.04 and 1.52 give
		/// one entry of 4.56.
		/// </summary>
		void AddVatRate(List<NGShopOrderVatRateTotal> totals, double rate, double amount)
        {
			if (rate == 0) return;
			if (amount == 0) return;

			var total = totals.FirstOrDefault(t => t.Rate == rate);
			if (total == null)
			{
				total = new NGShopOrderVatRateTotal() { Rate = rate };
				totals.Add(total);
			}
			total.Amount += amount;
		}


		/// <summary>
		/// Unlike the discount base, this includes every item, whatever its Discountable flag, and
		/// each item decides its net or gross price from the shop mode.
		/// </summary>
		private double GetItemsNetOrGross(double discountFactor)
        {
			double total = 0;
			foreach (var item in Items)
			{
				total += item.GetNetOrGrossTotalPrice(discountFactor, Shopmode);
			}

			return total;
		}


		/// <summary>
		/// Sums item quantities, so it counts units rather than order lines: two lines of 3 and 2
		/// give 5.
		/// </summary>
		private int GetTotalQuantity()
		{
			int total = 0;
			foreach (var item in Items)
			{
				total += item.Quantity;
			}

			return total;
		}
	}
}
