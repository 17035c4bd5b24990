/*
 * Draws a live preview of a caption eye-catcher, with the caption text in textBlockLogo and the
 * logo in pictureViewer. The constructor subscribes to the property's ValueChanged so that every
 * change reruns Update. Update re-parses the stored string and applies the font, colour, spacing,
 * paddings, logo size and visibility, and drop shadow.
 */
using System.Windows.Controls;
using ZalvaRo.UI;
using System.Windows.Media.Effects;
using System;

namespace NGPluginEyecatcherCaptionNS
{
  public partial class PreviewControl : UserControl
  {
    private NGValueCaption currentValue;
    public PropertyItemEyecatcher PropertyItem { get; private set; }

  	/// <summary>
  	/// A single effect instance is reused for every update and is only attached or detached.
  	/// </summary>
  	private DropShadowEffect dropShadowEffect = new DropShadowEffect();

    public PreviewControl()
    {
      InitializeComponent();
    }

    public PreviewControl(PropertyItemEyecatcher propertyItem)
      : this()
    {
      this.DataContext = this;
      PropertyItem = propertyItem;
      this.pictureViewer.Session = propertyItem.Session;
      this.PropertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
      Update();
    }

    private void propertyItem_ValueChanged(PropertyItem changedItem)
    {
      Update();
    }

    private void Update()
    {
      if (PropertyItem.Value.StartsWith(NGPluginEyecatcherCaption.ID))
      {
        currentValue = new NGValueCaption(PropertyItem.Value);

        // Upper-casing affects only the displayed text; the stored caption keeps its case.
        if (currentValue.Font.UpperCase)
          this.textBlockLogo.Text = currentValue.Caption.ToUpper();
        else
          this.textBlockLogo.Text = currentValue.Caption;
        this.textBlockLogo.FontFamily = new System.Windows.Media.FontFamily(currentValue.Font.FontFamily);
        this.textBlockLogo.FontSize = currentValue.Font.FontSize;
        this.textBlockLogo.FontWeight = currentValue.Font.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
        this.textBlockLogo.FontStyle = currentValue.Font.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
        this.textBlockLogo.Foreground = new System.Windows.Media.SolidColorBrush(currentValue.Font.Color);
        this.textBlockLogo.Margin = currentValue.CaptionPadding.ToThickness();
        // The stored spacing is in tenths; for example, 15 becomes 1.5.
        this.textBlockLogo.LetterSpacing = currentValue.Font.LetterSpacing/ 10.0;

        this.pictureViewer.Margin = currentValue.LogoPadding.ToThickness();
        // The logo height follows the caption's height. For example, a 16-point font with caption
        // padding 4 and logo padding 2 gives 16 + 4 − 2 = 18. A result below 10, such as 16 + 0 −
        // 20 = −4, is raised to 10.
        this.pictureViewer.Height = Math.Max(10, currentValue.Font.FontSize + currentValue.CaptionPadding.TotalHeight - currentValue.LogoPadding.TotalHeight);
        this.pictureViewer.PictureUID = currentValue.Logo;
        // An empty logo identifier hides the picture viewer.
        this.pictureViewer.Visibility = NGUI.BoolToVisibilty(currentValue.Logo != "");

        // Opacity zero removes the effect entirely instead of drawing an invisible shadow.
        if (currentValue.CaptionShadow.Opacity == 0)
          this.textBlockLogo.Effect = null;
        else
        {
          this.textBlockLogo.Effect = dropShadowEffect;
          // Stored opacity 0–100 maps to WPF's 0–1; for example, the default 100 becomes 1.0.
          dropShadowEffect.Opacity = currentValue.CaptionShadow.Opacity / 100.0;
          dropShadowEffect.BlurRadius = currentValue.CaptionShadow.Blur;
          dropShadowEffect.ShadowDepth = currentValue.CaptionShadow.Offset;
          dropShadowEffect.Direction = DirectionSelector.DirectionToAngle(currentValue.CaptionShadow.Direction);
        }
      }
    }
  }
}
