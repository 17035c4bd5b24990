/*
 * Keeps a set of editors in step with a caption eye-catcher's stored string value, in both
 * directions. The constructor hands the property item's session to the editors that need it,
 * subscribes to ValueChanged and calls Update, which parses PropertyItem.Value into currentValue
 * and pushes each field into its editor. Each editor's handler copies its one field into
 * currentValue and writes the whole value back as a string. Every handler first compares against
 * currentValue, so an editor that Update has just set, and that then reports a change, writes
 * nothing back.
 */
using ZalvaRo.UI;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginEyecatcherCaptionNS
{
  public partial class EditControl : UserControl
  {
    /// <summary>
    /// Built from the ID alone, the string has one field instead of seven, so the parser falls back
    /// to defaults (empty caption, 16-point Tahoma). This keeps currentValue usable before any
    /// stored value has been read.
    /// </summary>
    private NGValueCaption currentValue = new NGValueCaption(NGPluginEyecatcherCaption.ID);
    public PropertyItemEyecatcher PropertyItem { get; private set; }

    public EditControl()
    {
      InitializeComponent();
    }

    public EditControl(PropertyItemEyecatcher propertyItem)
      : this()
    {
      PropertyItem = propertyItem;
      // The picture selector needs the session to load and pick the logo.
      this.pictureSelectorLogo.Session = propertyItem.Session;
      this.editorFont.Session = propertyItem.Session;
      // Changes made to the property elsewhere then refresh the editors through Update.
      this.PropertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
      Update();
    }

    private void Update()
    {
      // A value that doesn't start with the plugin ID is ignored, so the editors and currentValue
      // keep whatever they held before.
      if (PropertyItem.Value.StartsWith(NGPluginEyecatcherCaption.ID))
      {
        // The whole record is parsed again rather than patched. A malformed stored string
        // therefore resets every editor to the defaults.
        currentValue = new NGValueCaption(PropertyItem.Value);

        this.textBoxCaption.Text = currentValue.Caption;
        this.editorFont.SelectedFont = currentValue.Font;
        this.editorCaptionPadding.SelectedMargin = currentValue.CaptionPadding;
        this.pictureSelectorLogo.PictureUID = currentValue.Logo;
        this.editorLogoPadding.SelectedMargin = currentValue.LogoPadding;
        this.editorCaptionShadow.SelectedShadow = currentValue.CaptionShadow;
      }
    }

    private void propertyItem_ValueChanged(PropertyItem changedItem)
    {
      Update();
    }

    private void textBoxCaption_TextChanged(object sender, TextChangedEventArgs e)
    {
      // Only a real difference is written back.
      if (this.textBoxCaption.Text != currentValue.Caption) {
        currentValue.Caption = this.textBoxCaption.Text;
        // The property always receives the full seven-field string, never a single field.
        PropertyItem.Value = currentValue.ToString();
      }
    }

    private void editorFont_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Other property notifications from the font editor are ignored; only a SelectedFont change
      // can alter the value.
      if (e.PropertyName == "SelectedFont")
        if (!currentValue.Font.Equals(editorFont.SelectedFont))
        {
          currentValue.Font = editorFont.SelectedFont;
          PropertyItem.Value = currentValue.ToString();
        }
    }

    private void editorCaptionPadding_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedMargin")
        if (!currentValue.CaptionPadding.Equals(editorCaptionPadding.SelectedMargin))
        {
          currentValue.CaptionPadding = editorCaptionPadding.SelectedMargin;
          PropertyItem.Value = currentValue.ToString();
        }
    }

    private void pictureSelectorLogo_PictureChanged(object sender, RoutedEventArgs e)
    {
      // String inequality compares the two picture identifiers by content.
      if (currentValue.Logo != pictureSelectorLogo.PictureUID)
      {
        currentValue.Logo = pictureSelectorLogo.PictureUID;
        PropertyItem.Value = currentValue.ToString();
      }
    }

    private void editorLogoPadding_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedMargin")
        if (!currentValue.LogoPadding.Equals(editorLogoPadding.SelectedMargin))
        {
          currentValue.LogoPadding = editorLogoPadding.SelectedMargin;
          PropertyItem.Value = currentValue.ToString();
        }
    }

    private void editorCaptionShadow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedShadow")
        if (!currentValue.CaptionShadow.Equals(editorCaptionShadow.SelectedShadow))
        {
          currentValue.CaptionShadow = editorCaptionShadow.SelectedShadow;
          PropertyItem.Value = currentValue.ToString();
        }
    }
  }
}
