/*
 * A single bulk price row, a quantity paired with an NGAmount, that raises PropertyChanged when
 * either changes and is read from or written to a bulkprice XML element with quantity and amount
 * children.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace ZalvaRo
{
	public class NGBulkPrice : INotifyPropertyChanged
	{
		internal	const	string	NodeBulkPrice			= "bulkprice";
		private	const	string	NodeQuantity			= "quantity";
		private	const	string	NodeAmount				= "amount";
		
		public event PropertyChangedEventHandler PropertyChanged;

		private int quantity;
		public	int Quantity				{ get { return quantity; }			set { if (quantity != value) { quantity = value; OnPropertyChanged("Quantity"); } } }

		private NGAmount amount;
		public NGAmount Amount				{ get { return amount; }			set { if (!amount.Equals(value)) { amount = value; OnPropertyChanged("Amount"); } } }

		public	NGBulkPrice()
		{
			this.quantity = 0;
			this.amount = NGAmount.Keep;
		}

		public NGBulkPrice(XElement element)
		{
			this.ParseXml(element);
		}

		private void ParseXml(XElement element)
		{
			// Missing children fall back to quantity 0 and Keep; assigning through the properties
			// raises change events, though no handler can be attached yet when called from the
			// constructor.
			this.Quantity	= element.Element(NodeQuantity) != null ? NG.StringToInt(element.Element(NodeQuantity).Value) : 0;
			this.Amount		= element.Element(NodeAmount) != null ? new NGAmount(element.Element(NodeAmount).Value) : NGAmount.Keep;
		}

		internal		XElement ToXml()
		{
			XElement result		= new XElement(NodeBulkPrice);
			result.Add(new XElement(NodeQuantity, NG.IntToString( this.Quantity)));
			// Amount is written in its text form, which the NGAmount string constructor reads back
			// in ParseXml.
			result.Add(new XElement(NodeAmount, this.Amount.ToString()));
			return result;
		}

		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
