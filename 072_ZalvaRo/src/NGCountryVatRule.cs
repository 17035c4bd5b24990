/*
 * Holds a pair of incoming and outgoing VAT rates. Bindings are notified when either rate changes.
 * The pair round-trips through a string of two numbers separated by a space.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace ZalvaRo
{
  public class NGCountryVatRule : INotifyPropertyChanged
  {
    private double vatRateIn;
    private double vatRateOut;
    public double VatRateIn
    {
      get { return vatRateIn; }
      set { if (vatRateIn != value) { vatRateIn = value; OnPropertyChanged("VatRateIn"); } }
    }

    public double VatRateOut
    {
      get { return vatRateOut; }
      set { if (vatRateOut != value) { vatRateOut = value; OnPropertyChanged("VatRateOut"); } }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public NGCountryVatRule():
      base()
    {
      vatRateIn = 0;
      vatRateOut = 0;

    }

    public NGCountryVatRule( string dataString)
      : this()
    {
      ParseString(dataString);
    }

    /// <summary>
    /// The string must split into exactly two tokens on single spaces. Anything else, including a
    /// double space or a single value, leaves both rates at 0. The fields are written directly, so
    /// no PropertyChanged event fires.
    /// </summary>
    private void ParseString( string dataString)
    {
      String[] token = dataString.Split(' ');
      if (token.Length == 2)
      {
        vatRateIn = NG.StringToFloat(token[0]);
        vatRateOut = NG.StringToFloat(token[1]);
      }
    }

    /// <summary>
    /// Writes the incoming rate, then one space, then the outgoing rate, which is the format
    /// ParseString expects.
    /// </summary>
    public override string ToString()
    {
      StringBuilder result = new StringBuilder();
      result.Append(NG.FloatToString(vatRateIn));
      result.Append(' ');
      result.Append(NG.FloatToString(vatRateOut));

      return result.ToString();
    }

    /// <summary>
    /// Assigns through the target's setters, so the target raises PropertyChanged for each rate
    /// that differs from its current value.
    /// </summary>
    internal void CloneTo(NGCountryVatRule other)
    {
      other.VatRateIn = VatRateIn;
      other.VatRateOut = VatRateOut;
    }

    #region PropertyChanged

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
    }


    #endregion


    public NGCountryVatRule Clone()
    {
      NGCountryVatRule result = new NGCountryVatRule();
      CloneTo(result);
      return result;
    }


  }
}
