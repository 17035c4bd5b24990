/*
 * Holds the quantities, units and factor needed to state a price per base quantity, stored as five
 * pipe-separated fields. The string constructor and ToString are inverse forms, with the empty
 * string standing for the undefined state, and CalculateBasePrice scales a price only when all
 * three numbers are positive.
 */
using System;
using System.Text;

namespace ZalvaRo
{
	public struct NGBasePrice
	{
		private		const	char Separator = '|';

		public		double	Quantity;
		public		double	BaseQuantity;
		public		string	Unit;
		public		string	BaseUnit;
		public		double	Factor;

		public	bool	IsUndefined
		{
			get
			{
				return (this.Quantity <= 0) || (this.BaseQuantity <= 0) || (this.Factor <= 0);
			}
		}

		public	static	NGBasePrice	Undefined
		{
			get
			{
				return new NGBasePrice("");
			}
		}

		public	NGBasePrice(string value)
		{
			// Any input without exactly five fields, including the empty string, falls back to
			// zero quantities; that state reports IsUndefined although Factor is 1.
			string[] elements	=	value.Split(Separator);
			if (elements.Length == 5)
			{
				this.Quantity = NG.StringToFloat(elements[0]);
				this.BaseQuantity = NG.StringToFloat(elements[1]);
				this.Unit = elements[2];
				this.BaseUnit = elements[3];
				this.Factor = NG.StringToFloat(elements[4]);
			}
			else
			{
				this.Quantity = 0;
				this.BaseQuantity = 0;
				this.Unit = "";
				this.BaseUnit = "";						
				this.Factor = 1;
			}	
		}

		public	override	string	ToString()
		{
			if (this.IsUndefined)	return	"";
			StringBuilder	result	=	new StringBuilder();
			result.Append(NG.FloatToString(this.Quantity));
			result.Append(Separator);
			result.Append(NG.FloatToString(this.BaseQuantity));
			result.Append(Separator);
			// Separators inside unit names become spaces, so the written string splits back into
			// five fields.
			result.Append(this.Unit.Replace(Separator, ' '));
			result.Append(Separator);
			result.Append(this.BaseUnit.Replace(Separator, ' '));
			result.Append(Separator);
			result.Append(NG.FloatToString(this.Factor));
			return result.ToString();
		}

		public	double?	CalculateBasePrice(double price)
		{
			if ((this.Quantity <= 0) || (this.BaseQuantity <= 0) || (this.Factor <= 0))	return null;
			// Price per unit times base quantity times factor, e.g. price 2.5 for Quantity 250
			// with BaseQuantity 1000 and Factor 1 gives 0.01 * 1000 = 10.
			return (price / this.Quantity) * this.BaseQuantity * this.Factor;
		}

		public override bool Equals(object obj)
		{
			if (obj is NGBasePrice) 
			{
				NGBasePrice other = (NGBasePrice)obj;
				return other.Quantity == this.Quantity &&
					   other.BaseQuantity == this.BaseQuantity &&
					   other.Unit == this.Unit &&
					   other.BaseUnit == this.BaseUnit &&
					   other.Factor == this.Factor;
			}

			return false;
		}

		public override int GetHashCode()
		{
			return this.Quantity.GetHashCode() ^ 
						this.BaseQuantity.GetHashCode() ^ 
						this.Unit.GetHashCode() ^ 
						this.BaseUnit.GetHashCode() ^
						this.Factor.GetHashCode();
		}

	}
}
