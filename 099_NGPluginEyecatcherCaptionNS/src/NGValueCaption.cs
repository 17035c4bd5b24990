/*
 * Models a caption eye-catcher as a seven-field comma-separated string in the order ID, caption,
 * font, caption padding, logo, logo padding, shadow. The constructor parses that string and
 * ToString rebuilds it in the same order. Only the caption and font pass through comma escaping on
 * the way out and unescaping on the way in.
 */
using ZalvaRo;
using System;
using System.Windows.Media;

namespace NGPluginEyecatcherCaptionNS
{
  public struct NGValueCaption : IEquatable<NGValueCaption>
  {
    public string Caption;
    public NGFont Font;
    public NGMargin CaptionPadding;
    public string Logo;
    public NGMargin LogoPadding;
    public NGShadow CaptionShadow;

    public NGValueCaption(string data)
    {
      // The split treats every comma as a field separator, so a valid string has exactly six of
      // them.
      var items = data.Split(',');

      try
      {
        // A wrong field count or a wrong leading ID is routed into the catch block by throwing.
        if (items.Length != 7)
          throw new Exception();
        if (items[0] != NGPluginEyecatcherCaption.ID)
          throw new Exception();

        Caption = items[1].UnEscapeComma();
        Font = new NGFont(items[2].UnEscapeComma());
        CaptionPadding = new NGMargin(items[3]);
        Logo = items[4];
        LogoPadding = new NGMargin(items[5]);
        CaptionShadow = new NGShadow(items[6]);
      }
      catch (Exception)
      {
        Caption = "";
        Font = new NGFont("Tahoma", 16, false, false, false, System.Windows.Media.Colors.Black, 0);
        CaptionPadding = new NGMargin(0);
        Logo = "";
        LogoPadding = new NGMargin(0);
        CaptionShadow = new NGShadow(100, 3, 3, NGShadow.Directions.NW | NGShadow.Directions.SE);
      }
    }

    /// <summary>
    /// Font, the paddings and the shadow are compared with their own Equals; the two strings are
    /// compared by content.
    /// </summary>
    public bool Equals(NGValueCaption other)
    {
      if (this.Caption != other.Caption)
        return false;
      if (!this.Font.Equals(other.Font))
        return false;
      if (!this.CaptionPadding.Equals(other.CaptionPadding))
        return false;
      if (this.Logo != other.Logo)
        return false;
      if (!this.LogoPadding.Equals(other.LogoPadding))
        return false;
      if (!this.CaptionShadow.Equals(other.CaptionShadow))
        return false;
      return true;
    }

    public override string ToString()
    {
      return string.Join(",", new string[]
      {
        NGPluginEyecatcherCaption.ID,
        Caption.EscapeComma(),
        Font.ToString().EscapeComma(),
        CaptionPadding.ToString(),
        Logo,
        LogoPadding.ToString(),
        CaptionShadow.ToString()
      });
    }
  }
}
