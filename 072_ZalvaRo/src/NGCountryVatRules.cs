/*
 * Keeps an observable list of country VAT rules that round-trips through a comma-separated string.
 * Each piece of the string is handed to the rule's string constructor, and the list can reorder
 * itself by descending inbound VAT rate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZalvaRo
{
	public class NGCountryVatRules : ObservableCollection<NGCountryVatRule>
	{
		public override string ToString()
		{
			// Joining the rules calls each rule's ToString, so the output is the string form
			// ParseString reads back.
			if (Count == 0) return "";
			else return string.Join(",", this);
		}

		public void ParseString(string value)
		{
			Clear();
			if (value != "")
			{
				string[] rules = value.Split(',');
				foreach (string rule in rules)
				{
					Add(new NGCountryVatRule(rule));
				}
			}
		}

		internal const string NodeCountryVatRules = "countryvatrules";

		public void Sort()
		{
			List<NGCountryVatRule> rules = new List<NGCountryVatRule>(this);
			// Comparing j to i rather than i to j puts the highest VatRateIn first, e.g. 19 before
			// 7.
			rules.Sort(delegate (NGCountryVatRule i, NGCountryVatRule j) { return j.VatRateIn.CompareTo(i.VatRateIn); });
			Clear();
			foreach (NGCountryVatRule rule in rules)
			{
				Add(rule);
			}
		}
	}
}
