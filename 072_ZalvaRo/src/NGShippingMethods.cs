/*
 * Holds customer-facing shipping methods as observable, change-notifying objects and converts them
 * to and from XML. NGShippingMethod keeps its settings in fields behind setters that raise
 * PropertyChanged only on a real change. It owns one NGShippingFees collection of MaxWeight/Price
 * rows, which is written as a nested element. NGShippingMethods stores its methods as one
 * unformatted XML string per method: ToStringList writes them and ParseStringList rebuilds them
 * through the string constructor. Clone and CloneTo copy values into new or existing objects,
 * including a fresh copy of every fee row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Xml.Linq;
using System.ComponentModel;

namespace ZalvaRo
{
  /// <summary>
  /// Diese Klasse enthält die Informationen einer kundenseitigen Versandart 
  /// </summary>
  public class NGShippingMethod : INotifyPropertyChanged
  {
    /// <summary>
    /// Created once in the default constructor and never replaced. Parsing and cloning refill this
    /// same collection, so anything bound to it keeps working.
    /// </summary>
    public NGShippingFees ShippingFees { private set; get; }

    public enum AmountTypes
    { Amount, Percent }
    /// <summary>
    /// The constructor and ParseXml default VirtualPositions, PhysicalPositions and
    /// ServicePositions to May, and Packstation to No.
    /// </summary>
    public enum PositionRules
    { Yes, May, No }
    public enum ShippingFeeModes
    { PerOrder, PerProduct, ByWeight }

    /// <summary>
    /// These names are shared by ParseXml and ToXml, so they define the stored format. Renaming one
    /// makes strings that are already stored fall back to that value's default when parsed.
    /// </summary>
    private const string NodeShippingMethod = "shippingmethod";
    private const string NodeCaption = "caption";
    private const string NodeObjectUID = "objectuid";
    private const string NodeSummary = "summary";
    private const string NodeFreeShipping = "freeshipping";
    private const string NodePrice = "price";
    private const string NodeVatRate = "vatrate";
    private const string NodeShippingFeeMode = "shippingfeemode";
    private const string NodeProbibitedCountries = "prohibitedcountries";
    private const string NodeActive = "active";
    private const string NodeDiscount = "discount";
    private const string NodeDiscountType = "discounttype";
    private const string NodeVirtualPositions = "virtualpositions";
    private const string NodePhysicalPositions = "physicalpositions";
    private const string NodeServicePositions = "servicepositions";
    private const string NodeTrackingUrl = "trackingurl";
    private const string NodeAllowedZips = "allowedzips";
    private const string NodePackstation = "packstation";

    private string caption;
    private string summary;
    private double freeShipping;
    private double price;
    private double vatRate;
    private ShippingFeeModes shippingFeeMode;
    private string probibitedCountries;
    private bool active;
    private double discount;
    private PositionRules virtualPositions;
    private PositionRules physicalPositions;
    private PositionRules servicePositions;
    private PositionRules packstation;
    private AmountTypes discountType;
    private string trackingUrl;
    private string allowedZips;

    /// <summary>
    /// A plain auto-property, so unlike the other settings it raises no PropertyChanged. It is
    /// stored as an XML attribute rather than a child element.
    /// </summary>
    public string ObjectUID { get; set; }

    public string Caption
    {
      get
      {
        return caption;
      }
      set
      {
        // Every notifying setter compares before assigning, so PropertyChanged fires only when the
        // value actually differs.
        if (caption != value)
        {
          caption = value;
          OnPropertyChanged("Caption");
        }
      }
    }
    public string Summary
    {
      get
      {
        return summary;
      }
      set
      {
        if (summary != value)
        {
          summary = value;
          OnPropertyChanged("Summary");
        }
      }
    }
    public double FreeShipping
    {
      get
      {
        return freeShipping;
      }
      set
      {
        // Doubles are compared exactly here, so any difference at all, however small, counts as a
        // change and raises the event.
        if (freeShipping != value)
        {
          freeShipping = value;
          OnPropertyChanged("FreeShipping");
        }
      }
    }
    public double Price
    {
      get { return price; }
      set { if (price != value) { price = value; OnPropertyChanged("Price"); } }
    }
    public double VatRate
    {
      get
      {
        return vatRate;
      }
      set
      {
        if (vatRate != value)
        {
          vatRate = value;
          OnPropertyChanged("VatRate");
        }
      }
    }
    public ShippingFeeModes ShippingFeeMode
    {
      get
      {
        return shippingFeeMode;
      }
      set
      {
        if (shippingFeeMode != value)
        {
          shippingFeeMode = value;
          OnPropertyChanged("ShippingFeeMode");
        }
      }
    }
    public PositionRules Packstation
    {
      get
      {
        return packstation;
      }
      set
      {
        if (packstation != value)
        {
          packstation = value;
          OnPropertyChanged("Packstation");
        }
      }
    }

    public string ProhibitedCountries
    {
      get { return probibitedCountries; }
      set
      {
        if (probibitedCountries != value)
        {
          probibitedCountries = value;
          OnPropertyChanged("ProhibitedCountries");
        }
      }
    }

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

    public string TrackingUrl
    {
      get { return trackingUrl; }
      set
      {
        if (trackingUrl != value)
        {
          trackingUrl = value;
          OnPropertyChanged("TrackingUrl");
        }
      }
    }

    public string AllowedZips
    {
      get { return allowedZips; }
      set
      {
        if (allowedZips != value)
        {
          allowedZips = value;
          OnPropertyChanged("AllowedZips");
        }
      }
    }

    public PositionRules VirtualPositions
    {
      get { return virtualPositions; }
      set
      {
        if (virtualPositions != value)
        {
          virtualPositions = value;
          OnPropertyChanged("VirtualPositions");
        }
      }
    }
    public PositionRules PhysicalPositions
    {
      get { return physicalPositions; }
      set
      {
        if (physicalPositions != value)
        {
          physicalPositions = value;
          OnPropertyChanged("PhysicalPositions");
        }
      }
    }
    public PositionRules ServicePositions
    {
      get
      {
        return servicePositions;
      }
      set
      {
        if (servicePositions != value)
        {
          servicePositions = value;
          OnPropertyChanged("ServicePositions");
        }
      }
    }
    public double Discount
    {
      get { return discount; }
      set
      {
        if (discount != value)
        {
          discount = value;
          OnPropertyChanged("Discount");
        }
      }
    }
    public AmountTypes DiscountType
    {
      get { return discountType; }
      set
      {
        if (discountType != value)
        {
          discountType = value;
          OnPropertyChanged("DiscountType");
        }
      }
    }

    /// <summary>
    /// Fields are set directly rather than through the setters, so no PropertyChanged is raised
    /// while constructing. The UID is "w" followed by whatever NG.CreateLocalUIDShort returns.
    /// </summary>
    public NGShippingMethod()
    {
      ObjectUID = "w" + NG.CreateLocalUIDShort();
      caption = "";
      summary = "";
      freeShipping = 0;
      price = 0;
      vatRate = 0;
      shippingFeeMode = ShippingFeeModes.PerOrder;
      probibitedCountries = "";
      trackingUrl = "";
      allowedZips = "";
      active = true;
      discount = 0;
      discountType = AmountTypes.Percent;
      physicalPositions = PositionRules.May;
      virtualPositions = PositionRules.May;
      servicePositions = PositionRules.May;
      // Packstation defaults to No, while the three position kinds default to May. ParseXml uses
      // these same defaults when an element is missing.
      packstation = PositionRules.No;
      ShippingFees = new NGShippingFees();
    }

    /// <summary>
    /// The chained default constructor runs first, so ShippingFees exists before ParseXml fills it.
    /// Malformed XML makes XElement.Parse throw an XmlException, so the constructor fails.
    /// </summary>
    public NGShippingMethod(string xmlString) : this()
    {
      ParseString(xmlString);
    }

    void ParseString(string xmlString)
    {
      XElement myNode = System.Xml.Linq.XElement.Parse(xmlString);
      ParseXml(myNode);
    }
    /// <summary>
    /// Produces the single-line string that NGShippingMethods.ToStringList stores and the string
    /// constructor reads back.
    /// </summary>
    public override string ToString()
    {
      return ToXml().ToString(SaveOptions.DisableFormatting);
    }

    /// <summary>
    /// Every value is assigned. A missing element yields the same default the constructor uses, so
    /// parsing into an existing object leaves no stale values. Assignments go through the setters,
    /// so listeners see each value that changed.
    /// </summary>
    void ParseXml(XElement element)
    {
      // A missing objectuid attribute gives an empty ObjectUID, replacing the UID generated by the
      // constructor.
      ObjectUID = element.Attribute(NodeObjectUID) != null ? element.Attribute(NodeObjectUID).Value : "";
      Caption = element.Element(NodeCaption) != null ? element.Element(NodeCaption).Value : "";
      Summary = element.Element(NodeSummary) != null ? element.Element(NodeSummary).Value : "";
      FreeShipping = element.Element(NodeFreeShipping) != null ? NG.StringToFloat(element.Element(NodeFreeShipping).Value) : 0;
      Price = element.Element(NodePrice) != null ? NG.StringToFloat(element.Element(NodePrice).Value) : 0;
      VatRate = element.Element(NodeVatRate) != null ? NG.StringToFloat(element.Element(NodeVatRate).Value) : 0;
      ShippingFeeMode = element.Element(NodeShippingFeeMode) != null ? NG.StringToEnum<ShippingFeeModes>(element.Element(NodeShippingFeeMode).Value, ShippingFeeModes.PerOrder) : ShippingFeeModes.PerOrder;
      ProhibitedCountries = element.Element(NodeProbibitedCountries) != null ? element.Element(NodeProbibitedCountries).Value : "";
      Discount = element.Element(NodeDiscount) != null ? NG.StringToFloat(element.Element(NodeDiscount).Value) : 0;
      DiscountType = element.Element(NodeDiscountType) != null ? NG.StringToEnum<AmountTypes>(element.Element(NodeDiscountType).Value, AmountTypes.Percent) : AmountTypes.Percent;
      Active = element.Element(NodeActive) != null ? NG.StringToBool(element.Element(NodeActive).Value) : true;
      VirtualPositions = element.Element(NodeVirtualPositions) != null ? NG.StringToEnum<PositionRules>(element.Element(NodeVirtualPositions).Value, PositionRules.May) : PositionRules.May;
      PhysicalPositions = element.Element(NodePhysicalPositions) != null ? NG.StringToEnum<PositionRules>(element.Element(NodePhysicalPositions).Value, PositionRules.May) : PositionRules.May;
      ServicePositions = element.Element(NodeServicePositions) != null ? NG.StringToEnum<PositionRules>(element.Element(NodeServicePositions).Value, PositionRules.May) : PositionRules.May;
      Packstation = element.Element(NodePackstation) != null ? NG.StringToEnum<PositionRules>(element.Element(NodePackstation).Value, PositionRules.No) : PositionRules.No;
      TrackingUrl = element.Element(NodeTrackingUrl) != null ? element.Element(NodeTrackingUrl).Value : "";
      AllowedZips = element.Element(NodeAllowedZips) != null ? element.Element(NodeAllowedZips).Value : "";
      // Without a shippingfees element the fee list is emptied rather than left as it was.
      if (element.Element(NGShippingFees.NodeShippingFees) != null)
        ShippingFees.ParseXml(element.Element(NGShippingFees.NodeShippingFees));
      else
        ShippingFees.Clear();
    }

    /// <summary>
    /// The fee list is added first, so in the output shippingfees comes before the scalar elements.
    /// The XAttribute still lands among the node's attributes. ParseXml finds elements by name, so
    /// their order does not affect reading.
    /// </summary>
    internal XElement ToXml()
    {
      XElement node = new XElement(NodeShippingMethod);

      node.Add(ShippingFees.ToXml());

      node.Add(new XAttribute(NodeObjectUID, ObjectUID));
      node.Add(new XElement(NodeCaption, Caption));
      node.Add(new XElement(NodeSummary, Summary));
      node.Add(new XElement(NodeFreeShipping, NG.FloatToString(FreeShipping)));
      node.Add(new XElement(NodePrice, NG.FloatToString(Price)));
      node.Add(new XElement(NodeVatRate, NG.FloatToString(VatRate)));
      node.Add(new XElement(NodeShippingFeeMode, NG.EnumToString(ShippingFeeMode)));
      node.Add(new XElement(NodeProbibitedCountries, ProhibitedCountries));
      node.Add(new XElement(NodeActive, NG.BoolToString(Active)));
      node.Add(new XElement(NodeDiscount, NG.FloatToString(Discount)));
      node.Add(new XElement(NodeDiscountType, NG.EnumToString(discountType)));
      node.Add(new XElement(NodeVirtualPositions, NG.EnumToString(VirtualPositions)));
      node.Add(new XElement(NodePhysicalPositions, NG.EnumToString(PhysicalPositions)));
      node.Add(new XElement(NodeServicePositions, NG.EnumToString(ServicePositions)));
      node.Add(new XElement(NodePackstation, NG.EnumToString(Packstation)));
      node.Add(new XElement(NodeTrackingUrl, TrackingUrl));
      node.Add(new XElement(NodeAllowedZips, AllowedZips));

      return node;
    }

    /// <summary>
    /// Values are copied through the target's setters, so it raises PropertyChanged for each value
    /// that differs. ObjectUID is copied as well, so the copy carries the same UID as the source.
    /// Fee rows are replaced with new NGShippingFee instances rather than shared.
    /// </summary>
    internal void CloneTo(NGShippingMethod other)
    {
      other.ObjectUID = ObjectUID;
      other.Caption = Caption;
      other.Summary = Summary;
      other.FreeShipping = FreeShipping;
      other.Price = Price;
      other.VatRate = VatRate;
      other.ShippingFeeMode = ShippingFeeMode;
      other.ProhibitedCountries = ProhibitedCountries;
      other.Active = Active;
      other.Discount = Discount;
      other.DiscountType = DiscountType;
      other.VirtualPositions = VirtualPositions;
      other.PhysicalPositions = PhysicalPositions;
      other.ServicePositions = ServicePositions;
      other.TrackingUrl = TrackingUrl;
      other.AllowedZips = AllowedZips;
      other.Packstation = Packstation;
      ShippingFees.CloneTo(other.ShippingFees);
    }

    #region INotifyPropertyChanged-Mechanismus

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the event with this object as sender. Does nothing when there are no subscribers.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

    /// <summary>
    /// CloneTo overwrites the UID that the new object's constructor generated with this object's
    /// UID.
    /// </summary>
    public NGShippingMethod Clone()
    {
      NGShippingMethod newShippingMethod = new NGShippingMethod();
      CloneTo(newShippingMethod);
      return newShippingMethod;
    }
  }

  /// <summary>
  /// One fee row pairing a maximum weight with a price, written as a shippingfee element inside
  /// shippingfees.
  /// </summary>
  public class NGShippingFee : INotifyPropertyChanged
  {
    internal const string NodeShippingFee = "shippingfee";
    private const string NodeMaxWeight = "maxweight";
    private const string NodePrice = "price";

    private double maxWeight;
    private double price;

    public NGShippingFee()
    {
      maxWeight = 0;
      price = 0;
    }

    /// <summary>
    /// Called by NGShippingFees.ParseXml for each shippingfee element. A missing maxweight or price
    /// child yields 0.
    /// </summary>
    public NGShippingFee(XElement element)
    {
      ParseXml(element);
    }

    public double MaxWeight
    {
      get { return maxWeight; }
      set
      {
        if (maxWeight != value)
        {
          maxWeight = value;
          OnPropertyChanged("MaxWeight");
        }
      }
    }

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

    #region INotifyPropertyChanged-Mechanismus

    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    void ParseXml(XElement element)
    {
      // An absent element gives 0; a present one is converted by NG.StringToFloat.
      MaxWeight = element.Element(NodeMaxWeight) != null ? NG.StringToFloat(element.Element(NodeMaxWeight).Value) : 0;
      Price = element.Element(NodePrice) != null ? NG.StringToFloat(element.Element(NodePrice).Value) : 0;
    }

    internal XElement ToXml()
    {
      XElement node = new XElement(NodeShippingFee);

      node.Add(new XElement(NodeMaxWeight, NG.FloatToString(MaxWeight)));
      node.Add(new XElement(NodePrice, NG.FloatToString(Price)));

      return node;
    }

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    public NGShippingFee Clone()
    {
      // The new row is built with zeros, then CloneTo overwrites both values.
      NGShippingFee newShippingFees = new NGShippingFee();
      CloneTo(newShippingFees);
      return newShippingFees;
    }

    /// <summary>
    /// Copies through the setters, so the target notifies only for the values that differ.
    /// </summary>
    public void CloneTo(NGShippingFee other)
    {
      other.MaxWeight = MaxWeight;
      other.Price = Price;

    }
  }

  /// <summary>
  /// An observable list, so adds, removes and resets reach bound views.
  /// </summary>
  public class NGShippingFees : ObservableCollection<NGShippingFee>
  {
    internal const string NodeShippingFees = "shippingfees";

    /// <summary>
    /// An empty list gives an empty string rather than an empty shippingfees element.
    /// NGShippingMethod.ToXml calls ToXml directly and always writes the element, even with no
    /// rows.
    /// </summary>
    public override string ToString()
    {
      return (this.Count > 0) ? ToXml().ToString() : "";
    }

    public NGShippingFees(XElement node) : this()
    {
      ParseXml(node);
    }

    public NGShippingFees() : base()
    {
    }

    /// <summary>
    /// Clears first, so the collection ends up holding exactly root's shippingfee children in
    /// document order. Other child elements are ignored. Clear raises a Reset, then each Add raises
    /// its own notification.
    /// </summary>
    public void ParseXml(XElement root)
    {
      Clear();
      foreach (XElement x in root.Elements(NGShippingFee.NodeShippingFee))
        Add(new NGShippingFee(x));
    }

    /// <summary>
    /// Each row's element is appended in collection order, which is the order ParseXml restores.
    /// </summary>
    public XElement ToXml()
    {
      XElement node = new XElement(NodeShippingFees);
      foreach (NGShippingFee x in this)
        node.Add(x.ToXml());
      return node;
    }

    /// <summary>
    /// Replaces other's contents with independent copies, so later edits to a row in one list do
    /// not show up in the other.
    /// </summary>
    public void CloneTo(NGShippingFees other)
    {
      other.Clear();
      foreach (NGShippingFee x in this)
        other.Add(x.Clone());
    }

  }

  /// <summary>
  /// Diese Klasse enthält eine Liste von NGShippingMethod Einträgen (= Liste der Versandarten)
  /// </summary>
  public class NGShippingMethods : ObservableCollection<NGShippingMethod>
  {
    public NGShippingMethods() : base() { }

    /// <summary>
    /// Replaces the whole list. Each string must be one shippingmethod XML element, as produced by
    /// ToStringList. A malformed item makes XElement.Parse throw, and the methods added before it
    /// stay in the list.
    /// </summary>
    public void ParseStringList(List<string> stringItems)
    {
      Clear();
      foreach (string item in stringItems)
        Add(new NGShippingMethod(item));
    }

    /// <summary>
    /// Returns one unformatted XML string per method, in collection order. ParseStringList accepts
    /// exactly this list.
    /// </summary>
    public List<string> ToStringList()
    {
      List<string> stringRows = new List<string>();
      foreach (NGShippingMethod shippingMethod in this)
        stringRows.Add(shippingMethod.ToString());
      return stringRows;
    }

    /// <summary>
    /// A deep copy: the methods and their fee rows are new objects, but each keeps its source's
    /// ObjectUID.
    /// </summary>
    public void CloneTo(NGShippingMethods other)
    {
      other.Clear();
      foreach (NGShippingMethod method in this)
        other.Add(method.Clone());
    }

    /// <summary>
    /// Orders by Caption using string.CompareTo, which is culture-sensitive. List.Sort is not
    /// stable, so methods with equal captions may change places. Clear and Add put the same objects
    /// back, so subscribers see one Reset followed by one Add per item rather than Move events.
    /// </summary>
    public void Sort()
    {
      List<NGShippingMethod> sortedList = new List<NGShippingMethod>(this);
      sortedList.Sort((i, j) => i.Caption.CompareTo(j.Caption));
      Clear();
      foreach (var item in sortedList)
        Add(item);
    }

  }
}
