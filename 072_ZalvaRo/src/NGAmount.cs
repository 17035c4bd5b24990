/*
 * Parses, prints and applies a price change that keeps a value, replaces it, shifts it by an
 * amount or scales it by a percentage. The string constructor and ToString share one text form:
 * empty for keep, a bare number for absolute, a leading sign for relative and a trailing percent
 * sign for percentage; Apply turns a base value into the result.
 */
using System;
using System.Text;

namespace ZalvaRo
{
	public struct NGAmount
	{
		public enum AmountTypes
		{
			Keep,
			Absolute,
			Relative,
			RelativePercent
		}

		private double value;
		private AmountTypes amountType;

		public	AmountTypes AmountType
		{
			get { return amountType; }
		}

		public	double	Value					{	get { return value; }				}

		public NGAmount(string stringValue)
		{
			if (stringValue == "")
			{
				this.amountType = AmountTypes.Keep;
				this.value = 0;
				return;
			}
			this.amountType = AmountTypes.Absolute;

			// A leading plus is stripped before parsing; a leading minus stays, so "-3" gives
			// Relative with value -3.
			if (stringValue.StartsWith("+"))
			{
				this.amountType = AmountTypes.Relative;
				stringValue = stringValue.Substring(1);
			}

			if (stringValue.StartsWith("-"))
			{
				this.amountType = AmountTypes.Relative;
			}

			// Checked after the sign tests, so "+10%" and "-10%" both end as RelativePercent, with
			// values 10 and -10.
			if (stringValue.EndsWith("%"))
			{
				this.amountType = AmountTypes.RelativePercent;
				stringValue = stringValue.Substring(0, stringValue.Length - 1);
			}

			this.value = NG.StringToFloat(stringValue);
		}

		public	NGAmount(double value, AmountTypes amountType)
		{
			this.value = value;
			this.amountType = amountType;
		}

		/// <summary>
		/// Equal to what the string constructor produces from an empty string.
		/// </summary>
		public	static	NGAmount	Keep = new NGAmount(0, AmountTypes.Keep);

		public override string ToString()
		{
			StringBuilder result = new StringBuilder();
			if (this.AmountType != AmountTypes.Keep)
			{
				if ((this.AmountType == AmountTypes.Relative) || (this.AmountType == AmountTypes.RelativePercent))
				{
					// Only positive values get a plus; negatives already print their minus.
					if (this.Value > 0)
					{
						result.Append('+');
					}
				}
				result.Append(NG.FloatToString(this.Value));
				if (this.AmountType == AmountTypes.RelativePercent)
				{
					result.Append('%');
				}
			}

			return result.ToString();
		}

		public override bool Equals(object obj)
		{
			if (obj is NGAmount) 
			{
				NGAmount other = (NGAmount)obj;
				return ((other.value == value) && (other.amountType == amountType));
			}

			return false;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode() ^ amountType.GetHashCode();
		}

		public double Apply(double v)
		{
			switch (this.AmountType)
			{
				case AmountTypes.Keep:
				{
					return v;
				}
				case AmountTypes.Absolute:
				{
					return value;
				}
				case AmountTypes.Relative:
				{
					return (v + value);
				}
				case AmountTypes.RelativePercent:
				{
					// Scales by 100 plus the percentage and rounds to two places, e.g. v 200 with
					// value 10 gives 200 * 110 / 100 = 220.
					return Math.Round(v * (100.0 + value) / 100.0, 2);
				}
				default:
				{
					return 0;
				}
			}
		}
	}
}
