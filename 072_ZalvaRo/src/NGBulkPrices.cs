/*
 * An observable list of bulk price rows that round-trips through a bulkprices XML string; the
 * empty string stands for an empty list in both directions.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalvaRo
{
	public class NGBulkPrices : ObservableCollection<NGBulkPrice>
	{
		private	const	string	NodeBulkPrices			= "bulkprices";
		
		public override string ToString()
		{
			if (this.Count == 0)
				return "";
			return this.ToXml().ToString(SaveOptions.DisableFormatting);
		}

		public NGBulkPrices(string value)
			:
			this()
		{
			this.ParseString(value);
		}

		public NGBulkPrices()
		{
        }
		
		public	void	ParseString(string value)
		{
			this.Clear();
			if (value != "")
				this.ParseXml(XElement.Parse(value));
		}

		public	void	ParseXml(XElement root)
		{
			this.Clear();
			// Only the bulkprice children of the root are read; the root element's own name is not
			// checked.
			foreach (XElement childElement in root.Elements(NGBulkPrice.NodeBulkPrice))
			{
				this.Add(new NGBulkPrice(childElement));
			}
		}

		public XElement ToXml()
		{
			// Sorts a copy by ascending Quantity, so the written XML is ordered while the list
			// itself keeps its order.
			List<NGBulkPrice>	bulkPrices	=	new List<NGBulkPrice>(this);
			bulkPrices.Sort(delegate (NGBulkPrice i, NGBulkPrice j)
				{
					return i.Quantity.CompareTo(j.Quantity);
				});

			XElement	result			= new XElement(NodeBulkPrices);

			foreach (NGBulkPrice bulkPrice in bulkPrices)
			{
				result.Add(bulkPrice.ToXml());
			}

			return	result;
		}
	}
}
