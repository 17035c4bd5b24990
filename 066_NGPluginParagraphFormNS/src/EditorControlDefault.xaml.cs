/*
 * WPF editor for a form paragraph. The form's items are kept as NGFormItem objects in two list
 * boxes. All other settings live on a private working copy of NGPluginParagraphForm, which is
 * handed to WindowConfig for editing. WriteToControls loads a stored paragraph into the list boxes
 * and the working copy, and ReadFromControls copies both back. Call WriteToControls before
 * ReadFromControls; otherwise the working copy's constructor defaults, including its own newly
 * assigned InstanceUID, are what gets written back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;

using ZalvaRo;

namespace NGPluginParagraphFormNS
{
  public partial class EditorControlDefault : NGPluginParagraphEditorControl
  {
    /// <summary>
    /// Working copy of the non-list settings. It is distinct from the paragraph parameters of the
    /// methods below, which are the stored objects being loaded or saved.
    /// </summary>
    NGPluginParagraphForm paragraph;

    public EditorControlDefault(NGSession session)
    {
      this.paragraph = new NGPluginParagraphForm();
      InitializeComponent();
      Session = session;
    }

    public override void ReadFromControls(NGPluginParagraph paragraph)
    {
      base.ReadFromControls(paragraph);

      // The paragraph must be an NGPluginParagraphForm, because the as cast yields null for any
      // other type.
      NGPluginParagraphForm paragraphform = paragraph as NGPluginParagraphForm;

      paragraphform.ReCaptchaPrivate = this.paragraph.ReCaptchaPrivate;
      paragraphform.ReCaptchaPublic = this.paragraph.ReCaptchaPublic;
      paragraphform.SendTo = this.paragraph.SendTo;
      paragraphform.From = this.paragraph.From;
      paragraphform.FromName = this.paragraph.FromName;
      paragraphform.Store = this.paragraph.Store;
      paragraphform.Send = this.paragraph.Send;
      paragraphform.Subject = this.paragraph.Subject;
      paragraphform.Columns = this.paragraph.Columns;
      paragraphform.Feedback = this.paragraph.Feedback;
      paragraphform.InstanceUID = this.paragraph.InstanceUID;
      paragraphform.SendCopy = this.paragraph.SendCopy;
      paragraphform.CopySubject = this.paragraph.CopySubject;
      paragraphform.CopyFrom = this.paragraph.CopyFrom;
      paragraphform.CopyFromName = this.paragraph.CopyFromName;
      paragraphform.PageSuccess = this.paragraph.PageSuccess;
      paragraphform.SubmitCaption = this.paragraph.SubmitCaption;
      paragraphform.AlwaysSendTo = this.paragraph.AlwaysSendTo;
      
      // Both stored lists are cleared before refilling so they mirror the list boxes exactly, and
      // each list-box item is stored as its ToString() text.
      paragraphform.ItemsLeft.Clear();
      foreach (NGFormItem item in listBoxItemsLeft.Items)
      {
        paragraphform.ItemsLeft.Add(item.ToString());
      }
      // With Columns set to any value other than 2, the right list is saved empty, even if its
      // hidden list box still holds items.
      paragraphform.ItemsRight.Clear();
      if (paragraphform.Columns == 2)
      {
        foreach (NGFormItem item in listBoxItemsRight.Items)
        {
          paragraphform.ItemsRight.Add(item.ToString());
        }
      }
      // Example: three left items and one column give "3,0", the text the preview control binds
      // to.
      paragraphform.PreviewData = paragraphform.ItemsLeft.Count + "," + paragraphform.ItemsRight.Count;
    }

    public override void WriteToControls(NGPluginParagraph paragraph)
    {
      base.WriteToControls(paragraph);

      NGPluginParagraphForm paragraphform = paragraph as NGPluginParagraphForm;
      // The list boxes are cleared first so that loading a paragraph again does not append
      // duplicate entries.
      listBoxItemsLeft.Items.Clear();
      listBoxItemsRight.Items.Clear();
      foreach (String item in paragraphform.ItemsLeft)
      {
        listBoxItemsLeft.Items.Add(NGFormItem.CreateFromXMLString(item));
      }
      foreach (String item in paragraphform.ItemsRight)
      {
        listBoxItemsRight.Items.Add(NGFormItem.CreateFromXMLString(item));
      }
      // Replaces the working copy's own defaults, including the InstanceUID set by its
      // constructor, with the stored values.
      this.paragraph.ReCaptchaPrivate = paragraphform.ReCaptchaPrivate;
      this.paragraph.ReCaptchaPublic = paragraphform.ReCaptchaPublic;
      this.paragraph.SendTo = paragraphform.SendTo;
      this.paragraph.From = paragraphform.From;
      this.paragraph.FromName = paragraphform.FromName;
      this.paragraph.Store = paragraphform.Store;
      this.paragraph.Send = paragraphform.Send;
      this.paragraph.Subject = paragraphform.Subject;
      this.paragraph.Columns = paragraphform.Columns;
      this.paragraph.Feedback = paragraphform.Feedback;
      this.paragraph.InstanceUID = paragraphform.InstanceUID;
      this.paragraph.SendCopy = paragraphform.SendCopy;
      this.paragraph.CopySubject = paragraphform.CopySubject;
      this.paragraph.CopyFrom = paragraphform.CopyFrom;
      this.paragraph.CopyFromName = paragraphform.CopyFromName;
      this.paragraph.PageSuccess = paragraphform.PageSuccess;
      this.paragraph.SubmitCaption = paragraphform.SubmitCaption;
      this.paragraph.AlwaysSendTo = paragraphform.AlwaysSendTo;

      // This must come after Columns is copied above, because the layout is read from the working
      // copy.
      SetRightColumnVisiblity();
    }

    private void SetRightColumnVisiblity()
    {
      // Only the value 2 shows the right list; 1, 0 or any other value gives its grid column zero
      // width and collapses the list box.
      if (paragraph.Columns == 2)
      {
        columnDefintionRight.Width = new GridLength(1, GridUnitType.Star);
        listBoxItemsRight.Visibility = Visibility.Visible;
      }
      else
      {
        columnDefintionRight.Width = new GridLength(0, GridUnitType.Star);
        listBoxItemsRight.Visibility = Visibility.Collapsed;
      }
    }
    private void CommandBindingConfig_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // The dialog receives the working copy. When Show returns true, the layout is refreshed,
      // since Columns on the working copy may then differ.
      if (WindowConfig.Show(paragraph, Session, this))
      {
        SetRightColumnVisiblity();
      }
    }
  }
}
