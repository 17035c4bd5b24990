using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalvaRo
{
	/// <summary>
	/// The shop's payment methods, stored as one string per method (see NGPaymentMethod.ToString).
	/// </summary>
	public class NGPaymentMethods : ObservableCollection<NGPaymentMethod>
	{
		public NGPaymentMethods() : base() { }

		/// <summary>
		/// Discards the current entries first; each string must hold one paymentmethod element.
		/// </summary>
		public void ParseStringList(List<string> stringItems)
		{
			Clear();
			foreach (string item in stringItems)
				Add(new NGPaymentMethod(item));
		}

		public List<string> ToStringList()
		{
			List<string> stringRows = new List<string>();
			foreach (NGPaymentMethod paymentMethod in this)
				stringRows.Add(paymentMethod.ToString());
			return stringRows;
		}

		/// <summary>
		/// Deep copy: each method and its plugin settings are cloned, ObjectUIDs are kept.
		/// </summary>
		public void CloneTo(NGPaymentMethods other)
		{
			other.Clear();
			foreach (NGPaymentMethod method in this)
				other.Add(method.Clone());
		}

		/// <summary>
		/// Sorts by Caption (current culture) on a copy and re-adds the items, as
		/// ObservableCollection has no in-place sort.
		/// </summary>
		public void Sort()
		{
			List<NGPaymentMethod> sortedList = new List<NGPaymentMethod>(this);
			sortedList.Sort((i, j) => i.Caption.CompareTo(j.Caption));
			Clear();
			foreach (var item in sortedList)
				Add(item);
		}
	}
}
