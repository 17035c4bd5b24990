/*
 * An observable list of countries read from and written to a countries XML element, with an empty
 * string meaning no countries. Sort reorders the list in place by Caption.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalvaRo
{
	public class NGCountries : ObservableCollection<NGCountry>
	{
		private const string NodeCountries = "countries";
		public override string ToString()
		{
			if (this.Count == 0)
				return "";
			return this.ToXml().ToString();
		}

		public NGCountries(string value)
			:
			this()
		{
			this.ParseString(value);
		}

		public NGCountries()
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
			// Only country children of the root are read; the root element's own name is not
			// checked.
			foreach (XElement childElement in root.Elements("country"))
			{
				this.Add(new NGCountry(childElement));
			}
		}

		public XElement ToXml()
		{
			XElement	result			= new XElement(NodeCountries);

			foreach (NGCountry country in this)
			{
				result.Add(country.ToXml());
			}

			return	result;
		}

		public	void	Sort()
		{
			// Sorts a copy, then clears and refills the collection, so observers see one reset
			// followed by one add per country rather than moves.
			List<NGCountry> sortList	= new List<NGCountry>(this);
			sortList.Sort(delegate(NGCountry i, NGCountry j)
				{
					return i.Caption.CompareTo(j.Caption);
				});
			this.Clear();

			foreach(NGCountry country in sortList)
			{
				this.Add(country);
			}
		}
	}
}
